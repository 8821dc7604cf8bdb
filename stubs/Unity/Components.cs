// Stand-in for Unity's built-in components (UnityEngine): textures, physics, rendering, animation
// and sound, as plain state. No physics simulation, no renderer, no sound output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    /// <summary>A sphere of radius about its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object that the ray enters within
        /// maxDistance; a collider that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 way = direction / direction.magnitude;
            foreach (Collider collider in Host.Live<Collider>().Where(c => c.enabled))
            {
                Vector3 toCentre = collider.transform.position - origin;
                float along = Vector3.Dot(toCentre, way);
                float inside = collider.radius * collider.radius - (Vector3.Dot(toCentre, toCentre) - along * along);
                float distance = along - (float)Math.Sqrt(Math.Max(inside, 0));
                if (inside >= 0 && distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo = new RaycastHit { point = origin + way * distance, collider = collider };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>Keeps the velocity that forces give it; nothing moves it.</summary>
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode switch
        {
            ForceMode.Force => force * Time.deltaTime / mass,
            ForceMode.Acceleration => force * Time.deltaTime,
            ForceMode.Impulse => force / mass,
            _ => force,
        };
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        public Material material => materials[0];
    }

    public class MeshRenderer : Renderer { }

    public class AnimationState
    {
        public float speed = 1;
    }

    /// <summary>Records the clip that plays; nothing is animated.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState state) ? state : states[name] = new AnimationState();
        public void CrossFade(string animation) => playing = animation;
        public bool IsPlaying(string name) => playing == name;
    }

    /// <summary>A clip of length seconds; there is no sound here.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Plays for its clip's length of simulated time; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && clip != null && Time.time < startedAt + clip.length;

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Pause() => playing = false;
    }
}
