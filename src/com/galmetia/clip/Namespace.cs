// BattleUnit.cs names this namespace in a using; nothing in it is used yet.
namespace com.galmetia.clip
{
}
