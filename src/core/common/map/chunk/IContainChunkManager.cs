namespace core.common.map.chunk
{
    /// <summary>
    /// An owner of a ChunkManager (DebugChunkVizualizer takes one).
    /// </summary>
    public interface IContainChunkManager
    {
    }
}
