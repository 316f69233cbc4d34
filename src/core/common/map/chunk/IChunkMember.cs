namespace core.common.map.chunk
{
    /// <summary>
    /// An object a ChunkManager can place: its ChunkData links its scene object to its chunks.
    /// </summary>
    public interface IChunkMember
    {
        ChunkData getChunkData();
    }
}
