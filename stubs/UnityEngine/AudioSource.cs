// Stand-in for UnityEngine.AudioSource (Unity engine): plays nothing; counts the plays asked while enabled. Clips have no length, so isPlaying is always false.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public int playCount { get; private set; }
        public bool isPlaying => false;
        public void Play()
        {
            if (isActiveAndEnabled) playCount++;
        }
    }
}
