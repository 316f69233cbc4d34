/*
 * Three distinct integer ids, 0 to 2, of the kind ChunkManager takes as its id.
 */
namespace core.common.map.chunk
{
    public class ChunkManagerID
    {
        public const int VISUAL = 0;
        public const int COLLISION = 1;
        public const int NETWORK = 2;
    }
}
