// Stand-in for the Unity engine's audio, written from the calls that the project's scripts make: it keeps
// which clip plays and for how long, and drives no sound device.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, maxDistance = 500;
        public AudioRolloffMode rolloffMode;
        private bool playing;
        private float playStart;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time < playStart + clip.length); }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.time;
        }

        public void Stop() { playing = false; }
    }
}
