using System;

namespace TbsFramework.Pathfinding.DataStructs
{
    /// <summary>
    /// An item with its priority; a lower priority compares smaller.
    /// </summary>
    public class PriorityQueueNode<T> : IComparable<PriorityQueueNode<T>>
    {
        public readonly T Item;
        public readonly float Priority;

        public PriorityQueueNode(T item, float priority)
        {
            Item = item;
            Priority = priority;
        }

        public int CompareTo(PriorityQueueNode<T> other)
        {
            return Priority.CompareTo(other.Priority);
        }
    }
}
