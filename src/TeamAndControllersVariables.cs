// Shared variables of the teams and the controllers. The battle's bottom panel imports the
// namespace; nothing in it is used yet.
namespace TeamAndControllersVariables
{
}
