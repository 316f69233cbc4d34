using System.Collections.Generic;
using System.Linq;
using TbsFramework.Pathfinding.DataStructs;

namespace TbsFramework.Pathfinding.Algorithms
{
    /// <summary>
    /// Modified Dijkstra's algorithm - visit only one destination, so that we could effectively find a path from one place to another
    /// Adds a heuristic score to enqueue value
    /// </summary>
    internal class AStarPathfinding : IPathfinding
    {
        /// <summary>
        /// There is no closed set. A node is enqueued again whenever a cheaper cost is found, and
        /// its stale entries are re-expanded later. The search stops when the destination is
        /// dequeued.
        /// </summary>
        public override List<T> FindPath<T>(Dictionary<T, Dictionary<T, float>> edges, T originNode, T destinationNode)
        {
            IPriorityQueue<T> queue = new HeapPriorityQueue<T>();
            queue.Enqueue(originNode, 0.0f);
            // The origin's parent is default(T). Reconstruction stops at the origin, so the path
            // runs from destination to first step and leaves the origin out.
            Dictionary<T, T> parentDictionary = new Dictionary<T, T> { { originNode, default(T) } };
            Dictionary<T, float> costDictionary = new Dictionary<T, float> { { originNode, 0.0f } };

            while (queue.Count != 0)
            {
                T parent = queue.Dequeue();

                if (parent.Equals(destinationNode))
                {
                    break;
                }

                foreach (T child in GetNeigbours(edges, parent))
                {
                    float childCost = costDictionary[parent] + edges[parent][child];

                    if (!costDictionary.ContainsKey(child) || childCost < costDictionary[child])
                    {
                        costDictionary[child] = childCost;
                        parentDictionary[child] = parent;

                        float expandScore = childCost + Heuristic(destinationNode, child);
                        queue.Enqueue(child, expandScore);
                    }
                }
            }

            // Construct the path
            List<T> path = new List<T>();
            // An unreachable destination gives an empty list, not null, and so does the origin
            // itself (its parent is default(T)), as in findAllPaths.
            if (!parentDictionary.ContainsKey(destinationNode) || destinationNode.Equals(originNode))
            {
                return path;
            }
            path.Add(destinationNode);
            T pathParent = destinationNode;
            while (!parentDictionary[pathParent].Equals(originNode))
            {
                T tmp = parentDictionary[pathParent];
                path.Add(tmp);
                pathParent = tmp;
            }

            return path;
        }

        /// <summary>
        /// This is grid distance. The result is shortest only if no step costs less than the
        /// distance it covers.
        /// </summary>
        private int Heuristic<T>(T a, T b) where T : IGraphNode
        {
            return a.GetDistance(b);
        }
    }
}
