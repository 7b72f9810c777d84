// Stand-in for the Unity engine (not Unity itself): the built-in components and assets. Nothing is
// simulated, rendered or played: each holds the values that scripts set, and Camera.main is the
// active camera tagged MainCamera.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
        }

        /// <summary>
        /// Moves the transform at once, where Unity applies the move to the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rotation)
        {
            transform.rotation = rotation;
        }

        /// <summary>
        /// A force applied over one physics step changes the velocity by force * step (mass 1).
        /// </summary>
        public void AddForce(Vector3 force)
        {
            // The velocity changes at once here, while Unity adds the force during the next
            // physics step, so reading velocity right after a call shows the change only in this
            // stub.
            velocity = velocity + force * PlayerLoop.FrameTime;
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (distance > 0 && distance <= explosionRadius)
            {
                AddForce(away / distance * (explosionForce * (1 - distance / explosionRadius)));
            }
        }
    }

    public enum RigidbodyConstraints
    {
        FreezeAll = 126,
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class CapsuleCollider : Collider
    {
    }

    /// <summary>
    /// What a collision callback receives: the other object's collider.
    /// </summary>
    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; private set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public enum LightShadows
    {
        None,
        Hard,
        Soft,
    }

    public sealed class Light : Behaviour
    {
        public LightShadows shadows { get; set; }
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float spatialBlend { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop is called, unlike Unity, where it turns false when a
            // non-looping clip ends.
            isPlaying = clip != null;
        }

        /// <summary>
        /// Plays nothing, unlike Unity, which plays the clip once through this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot)
        {
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }

        public void SetTrigger(string name)
        {
        }
    }

    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public sealed class Canvas : Behaviour
    {
    }

    public class Texture : Object
    {
        public int width { get; set; } = 128;
        public int height { get; set; } = 128;
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Always null here, whatever the name, while Unity returns the shader of that name
            // when one exists.
            return null;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
        }
    }
}
