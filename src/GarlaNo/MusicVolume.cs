/*
 * Sets the AudioSource on the same object to its original volume times a static multiplier shared
 * by all instances. The original volume is captured once, so repeated calls never compound the
 * multiplier. ChangeAndSetValue stores a new multiplier and reapplies it to one instance found in
 * the scene.
 */
using UnityEngine;

namespace GarlaNo
{
    public class MusicVolume : MonoBehaviour
    {
        public static float MusicVolumeMultiplier = 1;
        /// <summary>
        /// -1 marks "not yet captured"; an AudioSource volume is never negative, so the first
        /// successful call always records it. With an original 0.8, a multiplier of 0.5 gives 0.4,
        /// and changing back to 1 gives 0.8 again.
        /// </summary>
        private float defaultVolume = -1;


        private AudioSource audioSource;

        void Awake()
        {
            SetMusicVolume();
        }

        public void SetMusicVolume()
        {
            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }

            if (audioSource != null)
            {
                if (defaultVolume < 0)
                {
                    defaultVolume = audioSource.volume;
                }

                audioSource.volume = defaultVolume * MusicVolumeMultiplier;
            }
        }

        public static void ChangeAndSetValue(float value)
        {
            MusicVolumeMultiplier = value;
            // FindObjectOfType returns a single instance; any other MusicVolume gets the new
            // multiplier only when its own SetMusicVolume runs, such as in Awake.
            MusicVolume volume = FindObjectOfType<MusicVolume>();
            if (volume != null)
            {
                volume.SetMusicVolume();
            }
        }
    }
}
