// Stand-in for Post Processing Stack v2 (UnityEngine.Rendering.PostProcessing): volumes and effect
// settings hold their values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    public class ParameterOverride<T>
    {
        public bool overrideState;
        public T value;
        public ParameterOverride() { }
        public void Override(T x) { overrideState = true; value = x; }
    }
    [Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }
    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter { value = true };
    }

    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter { value = 10f };
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
        public bool isGlobal;
        public float weight = 1f, priority, blendDistance;
        /// <summary>
        /// Here profile is the same object as sharedProfile, created on first read if null, so
        /// changes made through it reach every volume that shares the asset. In the package,
        /// reading profile gives this volume its own copy of sharedProfile.
        /// </summary>
        public PostProcessProfile profile { get => sharedProfile ?? (sharedProfile = ScriptableObject.CreateInstance<PostProcessProfile>()); set => sharedProfile = value; }
    }

    public sealed class PostProcessLayer : MonoBehaviour { }

    public sealed class PostProcessManager
    {
        public static PostProcessManager instance { get; } = new PostProcessManager();
        public PostProcessVolume QuickVolume(int layer, float priority, params PostProcessEffectSettings[] settings)
        {
            var go = new GameObject("Quick Volume") { layer = layer };
            var v = go.AddComponent<PostProcessVolume>();
            v.priority = priority;
            v.isGlobal = true;
            v.profile.settings.AddRange(settings);
            return v;
        }
    }

    public static class RuntimeUtilities
    {
        public static void DestroyVolume(PostProcessVolume volume, bool destroyProfile, bool destroyGameObject = false)
        {
            if (destroyProfile && volume.sharedProfile != null) Object.Destroy(volume.sharedProfile);
            Object.Destroy(destroyGameObject ? (Object)volume.gameObject : volume);
        }
    }
}
