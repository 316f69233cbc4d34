// The project's settings that every scene shares: the Universal Render Pipeline asset in Graphics settings.
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

namespace Host
{
    public static partial class Scenes
    {
        static void ProjectSettings()
        {
            GraphicsSettings.renderPipelineAsset = ScriptableObject.CreateInstance<UniversalRenderPipelineAsset>();
        }
    }
}
