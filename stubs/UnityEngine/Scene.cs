// Stand-in for the Unity engine's scene components and assets (Camera, Rigidbody, colliders, renderers, particles, audio, materials): plain replacement written from the game's calls.
using System;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>
    /// Camera.main here picks the first active camera, regardless of tag or enabled state, while
    /// Unity's picks an enabled camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>The first live camera whose object is active.</summary>
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.go.activeInHierarchy);
        public float fieldOfView { get; set; } = 60f;
        public float aspect => Screen.width / (float)Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>screen.z is the distance in front of the camera; through the vertical field of view.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = 2f * position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var local = new Vector3((position.x / pixelWidth - 0.5f) * h * aspect, (position.y / pixelHeight - 0.5f) * h, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public enum ForceMode
    {
        Acceleration
    }

    public class Rigidbody : Component
    {
        Vector3 acceleration;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void ResetInertiaTensor()
        {
        }

        /// <summary>Mass 1: the force is an acceleration applied at the next step.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => acceleration += force;

        // Moves by velocity (with gravity when useGravity) unless kinematic or inactive.
        internal void Step(float dt)
        {
            Vector3 a = acceleration + (useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero);
            acceleration = Vector3.zero;
            if (!destroyed && !isKinematic && go.activeInHierarchy)
            {
                velocity += a * dt;
                Vector3 p = transform.position + velocity * dt;
                // No collision detection here: the platforms' floor at y 0 holds falling bodies up.
                if (p.y < 0 && velocity.y < 0)
                {
                    p.y = 0;
                    velocity = new Vector3(velocity.x, 0, velocity.z);
                }
                transform.position = p;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class MeshCollider : Collider
    {
    }

    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
    }

    public class Renderer : Component
    {
        Material mat;

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public Material material
        {
            get => mat ?? (mat = new Material());
            set => mat = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        MinMaxGradient color = Color.white;

        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule { system = this };
        /// <summary>
        /// Play and Stop only flip isPlaying here and emit nothing, while Unity's Play by default
        /// also plays child systems.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            internal ParticleSystem system;

            public MinMaxGradient startColor
            {
                get => system.color;
                set => system.color = value;
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }
    }

    public class Material : Object
    {
        public Material()
        {
        }

        /// <summary>
        /// Only name and colour are copied here, while Unity's copy constructor takes the source's
        /// shader and all of its properties.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        public Color color { get; set; } = Color.white;
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Device stand-in: prints what plays.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("[sound] " + (clip is null ? "(none)" : clip.name));
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
