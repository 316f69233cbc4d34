// Stand-in for the Universal Render Pipeline asset (UnityEngine.Rendering.Universal): it holds the
// values the game reads and writes; nothing is drawn.
namespace UnityEngine.Rendering
{
    public enum MSAASamples { None = 1, MSAA2x = 2, MSAA4x = 4, MSAA8x = 8 }
}

namespace UnityEngine.Rendering.Universal
{
    public partial class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        public bool supportsHDR = true;
        public int msaaSampleCount = 1;
    }
}
