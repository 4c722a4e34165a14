// Stand-in for Unity's audio (headless engine stand-in, see README): state only, there is no sound device.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float time;
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        public void Pause()
        {
            playing = false;
        }
    }
}
