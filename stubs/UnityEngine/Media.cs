// Stand-in for Unity's audio, animation, rendering, light and camera components: each records
// what the scripts ask of it (clip playing, enabled, colour, intensity, field of view) for the
// host and tests to read. Nothing is heard or drawn.
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>A placeholder clip of the given length (host-facing; Unity loads clips as assets).</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        double startedAt;
        bool playing;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        /// <summary>True from Play for the clip's length (real time), or until Stop when looping.</summary>
        public bool isPlaying => playing && clip is not null && (loop || Engine.realNow - startedAt < clip.length);

        public void Play()
        {
            playing = clip is not null;
            startedAt = Engine.realNow;
            if (playing)
                Engine.Sounds.Add(clip.name);
        }

        public void Stop() => playing = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip is not null)
                Engine.Sounds.Add(clip.name);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        /// <summary>The clip last played or faded to (host-facing).</summary>
        public string playing { get; private set; }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public void CrossFade(string animation) => playing = animation;
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material shared;

        public bool enabled { get; set; } = true;

        public Material material => shared ??= new Material();
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public static Camera main =>
            Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
    }
}
