// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (Unity engine): plain .NET replacement so the
// game's scripts run off-engine. Nothing is heard; a source "plays" for its clip's length, or until stopped if looping.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float started;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null) return false;
                if (loop) return true;
                return Time.time - started < clip.length;
            }
        }

        public void Play() { playing = true; paused = false; started = Time.time; }
        public void Pause() { paused = true; }

        public void Stop() { playing = false; paused = false; }
    }
}
