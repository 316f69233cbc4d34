using System.Collections.Generic;

namespace TbsFramework.Pathfinding.DataStructs
{
    /// <summary>
    /// Priority queue based on binary min heap
    /// Every parent in the tree is smaller than its children
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class HeapPriorityQueue<T> : IPriorityQueue<T>
    {
        /// <summary>
        /// Binary heap stored in a list: the children of i are at 2i+1 and 2i+2, and its parent is
        /// at (i-1)/2. For example, index 5 has its parent at 2.
        /// </summary>
        List<PriorityQueueNode<T>> _queue;

        public HeapPriorityQueue() : base()
        {
            _queue = new List<PriorityQueueNode<T>>();
        }

        // Number of items in queue
        public int Count => _queue.Count;

        // Enqueue object with it's priority
        // LOWER PRIORITY = HIGHER IMPORTANCE
        public void Enqueue(T item, float priority)
        {
            _queue.Add(new PriorityQueueNode<T>(item, priority));

            // Fix heap property - every parent must be smaller than its children
            // Compare with parent node - if smaller, switch
            int childIndex = _queue.Count - 1;
            while (childIndex > 0)
            {
                int parentIndex = (childIndex - 1) / 2;

                // If child has higher priority than parent, exit from the loop - heap property is already satisfied
                if (_queue[childIndex].CompareTo(_queue[parentIndex]) >= 0)
                    break;

                // Swap child with parent
                PriorityQueueNode<T> tmp = _queue[childIndex];
                _queue[childIndex] = _queue[parentIndex];
                _queue[parentIndex] = tmp;

                childIndex = parentIndex;
            }
        }

        // Dequeue object with the highest priority
        public T Dequeue()
        {
            // Take the first object and move the last one to the top of the queue
            int lastIndex = _queue.Count - 1;
            // Count must be above 0, because indexing an empty list throws. With a single item,
            // lastIndex drops to -1 and the loop exits at once.
            PriorityQueueNode<T> obj = _queue[0];

            _queue[0] = _queue[lastIndex];
            _queue.RemoveAt(lastIndex);
            lastIndex--;

            // Fix heap property - every parent must be smaller than its children
            // Take care of swapping
            int parentIndex = 0;
            while (true)
            {
                int leftChild = parentIndex * 2 + 1;

                // If the left child is outside of the heap boundaries, exit the loop
                if (leftChild > lastIndex)
                {
                    break;
                }

                int rightChild = leftChild + 1;

                // If right child is inside of the heap boundaries, get the one with higher priority
                if (rightChild <= lastIndex && _queue[rightChild].CompareTo(_queue[leftChild]) < 0)
                {
                    leftChild = rightChild;
                }

                // If the parent has higher or equal priority than his children, exit the loop - heap property is already satisfied
                if (_queue[parentIndex].CompareTo(_queue[leftChild]) <= 0)
                {
                    break;
                }

                // Swap parent with the child that has higher priority
                PriorityQueueNode<T> tmp = _queue[parentIndex];
                _queue[parentIndex] = _queue[leftChild];
                _queue[leftChild] = tmp;

                parentIndex = leftChild;
            }

            return obj.Item;
        }
    }
}
