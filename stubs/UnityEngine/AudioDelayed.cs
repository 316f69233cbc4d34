// Stand-in for UnityEngine.AudioSource.PlayDelayed: the source starts playing its clip after the delay.
namespace UnityEngine
{
    public partial class AudioSource
    {
        public void PlayDelayed(float delay) => PlayerLoop.Schedule(delay, Play);
    }
}
