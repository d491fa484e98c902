// Stand-in for UnityEngine's built-in components: SpriteRenderer, Camera, CanvasGroup,
// Animator, AudioSource and ParticleSystem (the host engine is not rebuilt; nothing is drawn or played,
// these keep the state that the scripts set and read).

namespace UnityEngine
{
    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    // An orthographic camera looking along +z from its transform's position; the screen is
    // Screen.width x Screen.height pixels with (0, 0) at the bottom left.
    public sealed class Camera : Behaviour
    {
        // The first Camera on an active object.
        public static Camera main
        {
            get
            {
                // Unity returns the first enabled camera tagged MainCamera. This stub ignores the
                // tag, so it returns whichever camera on an active object was added first.
                foreach (Behaviour behaviour in Scene.Behaviours)
                {
                    Camera camera = behaviour as Camera;
                    if (camera != null && camera._gameObject.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float orthographicSize { get; set; } = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(
                origin.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                origin.y + (position.y / Screen.height * 2f - 1f) * orthographicSize,
                origin.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(
                ((position.x - origin.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
                ((position.y - origin.y) / orthographicSize + 1f) / 2f * Screen.height,
                position.z - origin.z);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }

        public bool blocksRaycasts { get; set; }
    }

    // Plays no animation: nothing reads the parameters that the scripts set.
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }
    }

    // Plays nothing: a looping clip counts as playing from Play until Stop, a one-shot not at all.
    public sealed class AudioSource : Behaviour
    {
        private bool _playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public float volume { get; set; }

        public bool isPlaying { get { return _playing && loop && clip != null; } }

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    // Emits nothing: it keeps whether it is playing.
    public sealed class ParticleSystem : Component
    {
        private bool _playing;

        public bool isPlaying { get { return _playing; } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system._playing = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system._playing = false;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
