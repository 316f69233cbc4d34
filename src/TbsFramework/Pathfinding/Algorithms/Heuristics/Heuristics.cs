// The distance heuristics of the pathfinding. The A* search uses the cells' own GetDistance, so
// the namespace holds nothing yet.
namespace TbsFramework.Pathfinding.Algorithms.Heuristics
{
}
