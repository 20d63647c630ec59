// Stand-in for UnityEngine's cameras, renderers, materials, video, audio and particles: they hold
// their state (clip, playing, time, volume, colour) and show or play nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>
        /// Half the height of the view in world units: the game's play area is 18 units high.
        /// </summary>
        public float orthographicSize = 9f;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width * 0.5f) * unitsPerPixel, c.y + (p.y - Screen.height * 0.5f) * unitsPerPixel, c.z + p.z);
        }
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    /// <summary>
    /// A film is a length of time; it plays on unscaled time and has a sound track.
    /// </summary>
    public class MovieTexture : Texture
    {
        private float _startedAt = -1;

        public MovieTexture(string name, float duration, AudioClip audioClip)
        {
            this.name = name;
            this.duration = duration;
            this.audioClip = audioClip;
        }

        public float duration { get; }
        public AudioClip audioClip { get; }
        public bool isPlaying => _startedAt >= 0 && Time.unscaledTime - _startedAt < duration;

        public void Play() { _startedAt = Time.unscaledTime; }
        public void Stop() { _startedAt = -1; }
    }

    public class AudioListener : Behaviour { }

    /// <summary>
    /// Plays on unscaled time; a clip that does not loop ends after its length.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public int priority = 128;
        public bool bypassReverbZones;

        private bool _playing;
        private bool _paused;
        private float _startedAt;
        private float _pausedAt;

        public float time => !_playing ? 0 : (_paused ? _pausedAt : Time.unscaledTime) - _startedAt;

        public bool isPlaying
        {
            get
            {
                if (!_playing || _paused) return false;
                if (!loop && clip != null && time >= clip.length) _playing = false;
                return _playing;
            }
        }

        public void Play()
        {
            _playing = true;
            _paused = false;
            _startedAt = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip oneShot) { }

        public void Stop() { _playing = _paused = false; }

        public void Pause()
        {
            if (!_playing || _paused) return;
            _paused = true;
            _pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!_paused) return;
            _paused = false;
            _startedAt += Time.unscaledTime - _pausedAt;
        }
    }

    public class ParticleSystem : Component
    {
        public float time;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
