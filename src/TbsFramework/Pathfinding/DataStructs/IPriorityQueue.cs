namespace TbsFramework.Pathfinding.DataStructs
{
    /// <summary>
    /// Queue that gives back the item of the lowest priority first.
    /// </summary>
    public interface IPriorityQueue<T>
    {
        int Count { get; }
        void Enqueue(T item, float priority);
        T Dequeue();
    }
}
