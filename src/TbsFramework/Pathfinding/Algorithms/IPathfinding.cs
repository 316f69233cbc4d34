/*
 * Base for the pathfinding algorithms: subclasses implement FindPath over a weighted adjacency
 * dictionary and read neighbours through GetNeigbours.
 */
using System.Collections.Generic;
using System.Linq;
using TbsFramework.Pathfinding.DataStructs;

namespace TbsFramework.Pathfinding.Algorithms
{
    public abstract class IPathfinding
    {
        public abstract List<T> FindPath<T>(Dictionary<T, Dictionary<T, float>> edges, T originNode, T destinationNode) where T : IGraphNode;

        protected List<T> GetNeigbours<T>(Dictionary<T, Dictionary<T, float>> edges, T node) where T : IGraphNode
        {
            // A node with no outgoing entry gets an empty list, so it is treated as a dead end.
            if (!edges.ContainsKey(node))
            {
                return new List<T>();
            }

            return edges[node].Keys.ToList();
        }
    }
}
