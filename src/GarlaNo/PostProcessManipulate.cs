/*
 * Singleton that blurs or sharpens the scene by tweening the focus distance of a depth-of-field
 * effect on a runtime quick volume; 0.01 is blurry and 20 is normal. Awake keeps the first
 * instance and destroys the GameObject of any later one. Start builds the effect and volume, and
 * OnDestroy removes them. SetBlurry replaces any running tween, so the latest request always
 * decides where the focus ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace GarlaNo
{
    public class PostProcessManipulate : MonoBehaviour
    {
        public static PostProcessManipulate Instance { get; private set; }
        private PostProcessVolume quickVolume;
        private DepthOfField depthOfField;

        private Tween depthOfFieldTween;

        private void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(this.gameObject);
            }
            else
            {
                Instance = this;
            }
        }
        void Start()
        {
            depthOfField = ScriptableObject.CreateInstance<DepthOfField>();
            depthOfField.enabled.Override(true);
            depthOfField.focusDistance.Override(20f);

            // Priority 100 lets this volume take precedence over lower-priority volumes affecting
            // the same layer.
            quickVolume = PostProcessManager.instance.QuickVolume(gameObject.layer, 100f, depthOfField);
        }

        public void SetBlurry(BlurAmount blurAmount, float duration = 0.5f, System.Action onComplete = null)
        {
            if(depthOfFieldTween != null)
            {
                // Killing without completing skips the old tween's OnComplete, so a pending
                // callback from an earlier request, such as the menu's 20-second refocus, never
                // runs.
                depthOfFieldTween.Kill(false);
            }

            float wantedFocusDistance;
            switch (blurAmount)
            {
                case BlurAmount.Normal:
                    wantedFocusDistance = 20f;
                    break;
                case BlurAmount.Blurry:
                    wantedFocusDistance = 0.01f;
                    break;
                default:
                    wantedFocusDistance = 20f;
                    break;
            }
            depthOfFieldTween = DOTween.To(() => depthOfField.focusDistance.value, x => depthOfField.focusDistance.value = x,
                    wantedFocusDistance, duration)
                .OnComplete(()=>
                {
                    depthOfFieldTween = null;
                    onComplete?.Invoke();
                })
                .SetUpdate(true);
        }

        private void OnDestroy()
        {
            // Removes the volume created in Start along with its profile.
            RuntimeUtilities.DestroyVolume(quickVolume, true, true);
        }
    }

    public enum BlurAmount
    {
        Normal,
        Blurry
    }
}
