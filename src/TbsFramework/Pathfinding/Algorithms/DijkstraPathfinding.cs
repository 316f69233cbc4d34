/*
 * Computes shortest paths over a weighted adjacency dictionary in which edges[a][b] is the cost of
 * stepping from a to b. findAllPaths runs the search to exhaustion from one origin and turns the
 * parent links into a path for every reached cell. FindPath stops once the destination has been
 * dequeued and rebuilds a single path. Both walk the parent links backwards, so each path lists
 * its target first and leaves the origin out.
 */
using System.Collections.Generic;
using TbsFramework.Cells;
using TbsFramework.Pathfinding.DataStructs;

namespace TbsFramework.Pathfinding.Algorithms
{
    internal class DijkstraPathfinding : IPathfinding
    {
        /// <summary>
        /// Keys are every reached cell, including the origin with an empty list. Example: from
        /// origin A, with edges A→B cost 1 and B→C cost 2, the result maps C to [C, B] and B to
        /// [B].
        /// </summary>
        public Dictionary<Cell, List<Cell>> findAllPaths(Dictionary<Cell, Dictionary<Cell, float>> edges, Cell originNode)
        {
            IPriorityQueue<Cell> queue = new HeapPriorityQueue<Cell>();
            queue.Enqueue(originNode, 0.0f);
            Dictionary<Cell, Cell> parentDictionary = new Dictionary<Cell, Cell> { { originNode, null } };
            Dictionary<Cell, float> costDictionary = new Dictionary<Cell, float> { { originNode, 0.0f } };

            // A cell is queued again whenever a cheaper cost is found, and each dequeue expands it
            // with the best cost recorded so far. The loop ends once no relaxation improves any
            // cost.
            while (queue.Count != 0)
            {
                Cell parent = queue.Dequeue();
                foreach (Cell child in GetNeigbours(edges, parent))
                {
                    float childCost = costDictionary[parent] + edges[parent][child];

                    if (!costDictionary.ContainsKey(child) || childCost < costDictionary[child])
                    {
                        costDictionary[child] = childCost;
                        parentDictionary[child] = parent;
                        queue.Enqueue(child, childCost);
                    }
                }
            }

            // Construct the path form every child node to parent
            Dictionary<Cell, List<Cell>> pathDictionary = new Dictionary<Cell, List<Cell>>();
            foreach (Cell child in parentDictionary.Keys)
            {
                List<Cell> path = new List<Cell>();
                Cell pathParent = child;
                // The walk stops at the origin, whose parent entry is null, so the origin never
                // appears in a path.
                while (!pathParent.Equals(originNode))
                {
                    path.Add(pathParent);
                    pathParent = parentDictionary[pathParent];
                }
                pathDictionary.Add(child, path);
            }

            return pathDictionary;
        }

        public override List<T> FindPath<T>(Dictionary<T, Dictionary<T, float>> edges, T originNode, T destinationNode)
        {
            IPriorityQueue<T> queue = new HeapPriorityQueue<T>();
            queue.Enqueue(originNode, 0.0f);
            Dictionary<T, T> parentDictionary = new Dictionary<T, T> { { originNode, default(T) } };
            Dictionary<T, float> costDictionary = new Dictionary<T, float> { { originNode, 0.0f } };

            while (queue.Count != 0)
            {
                T parent = queue.Dequeue();
                foreach (T child in GetNeigbours(edges, parent))
                {
                    float childCost = costDictionary[parent] + edges[parent][child];

                    if (!costDictionary.ContainsKey(child) || childCost < costDictionary[child])
                    {
                        costDictionary[child] = childCost;
                        parentDictionary[child] = parent;
                        queue.Enqueue(child, childCost);
                    }
                }

                // The destination's neighbours are relaxed before this check, so the search ends
                // just after the destination is expanded.
                if (parent.Equals(destinationNode))
                {
                    break;
                }
            }

            // Construct the path
            List<T> path = new List<T>();
            // An unreachable destination gives an empty list, and so does the origin itself (its
            // parent is default(T)). Callers treat a zero-cost path as unreachable.
            if (!parentDictionary.ContainsKey(destinationNode) || destinationNode.Equals(originNode))
            {
                return path;
            }
            path.Add(destinationNode);
            T pathParent = destinationNode;
            // Adds parents until the next one would be the origin, keeping the list in
            // destination-first order.
            while (!parentDictionary[pathParent].Equals(originNode))
            {
                T tmp = parentDictionary[pathParent];
                path.Add(tmp);
                pathParent = tmp;
            }

            return path;
        }
    }
}
