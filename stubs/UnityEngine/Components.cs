// Stand-in for the game engine's built-in components the scripts use: Camera, AudioSource and
// AudioClip (no sound device: a source keeps its state and plays for the clip's length),
// BoxCollider and ParticleSystem.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float aspect = 0.6f;

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                        return camera;
                }
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
        public readonly float length;

        /// <summary>For the host: a silent clip of that many seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }
    }

    public class BoxCollider : Behaviour
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Vector3 center;
        public bool isTrigger;
    }

    public class ParticleSystem : Component
    {
        /// <summary>No renderer here: there is nothing to show.</summary>
        public void Play()
        {
        }
    }
}
