// Stand-in for UnityEngine.AudioSource (Unity engine): keeps its clip and plays nothing; clips have no length, so isPlaying is always false.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying => false;
        public void Play()
        {
        }
    }
}
