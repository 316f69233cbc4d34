/*
 * Integer states a chunk moves through in ChunkManager.performCheck: reset to TEST, then possibly
 * set to ALL_VISIBLE or ALL_INVISIBLE.
 */
namespace core.common.map.chunk
{
    public class ChunkTestType
    {
        public const int NONE = -1;
        public const int ALL_VISIBLE = 0;
        public const int ALL_INVISIBLE = 1;
        public const int TEST = 2;
    }
}
