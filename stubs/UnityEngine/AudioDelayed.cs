// Stand-in for UnityEngine.AudioSource.PlayDelayed: the source starts playing its clip after the delay.
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public partial class AudioSource
    {
        public void PlayDelayed(float delay) => EngineLoop.Schedule(delay, Play);
    }
}
