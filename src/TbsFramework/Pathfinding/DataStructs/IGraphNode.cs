namespace TbsFramework.Pathfinding.DataStructs
{
    /// <summary>
    /// A node the pathfinding algorithms search; the distance is their heuristic.
    /// </summary>
    public interface IGraphNode
    {
        int GetDistance(IGraphNode other);
    }
}
