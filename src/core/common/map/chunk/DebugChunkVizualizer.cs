/*
 * Takes an IContainChunkManager but keeps nothing; the constructor and repaint have empty bodies.
 */
namespace core.common.map.chunk
{
    public class DebugChunkVizualizer
    {
        public DebugChunkVizualizer(IContainChunkManager manager)
        {
        }

        public void repaint()
        {
        }
    }
}
