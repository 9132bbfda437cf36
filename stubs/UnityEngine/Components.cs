// Engine stand-in: rendering, animation, 2-D physics and audio components. Art and sounds are
// named placeholders; an Animator records what it was told to play.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Mimics Unity's rendering, animation, 2-D physics and audio components; most members only
    /// store values or record calls.
    /// </summary>
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object { }
    public class Mesh : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        /// <summary>Active and inside the main camera's view.</summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy &&
            Camera.main.Sees(transform.position, 0.5f * System.Math.Max(System.Math.Abs(transform.lossyScale.x), System.Math.Abs(transform.lossyScale.y)));
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        public string state;
        public HashSet<string> triggers = new HashSet<string>();

        internal override void Cloned() { base.Cloned(); triggers = new HashSet<string>(); }
        /// <summary>
        /// Play only stores the state name, while Unity's Animator starts playing that state.
        /// </summary>
        public void Play(string stateName) => state = stateName;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
    }

    public class ParticleSystem : Component
    {
        public MainModule main => new MainModule();
        public struct MainModule { }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        /// <summary>
        /// Adds the force straight to velocity, ignoring mass and time step, unlike Unity's
        /// AddForce, which scales by both.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force;
        public void AddTorque(float torque) => angularVelocity += torque;
    }

    /// <summary>Every 2-D collider is a circle of radius times the larger scale.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
        internal float WorldRadius => radius * System.Math.Max(System.Math.Abs(transform.lossyScale.x), System.Math.Abs(transform.lossyScale.y));
    }

    public class PolygonCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public class Collision2D { }

    public class BoxCollider : Component { }
    public class CapsuleCollider : Component { }
    public class MeshCollider : Component { }
    public class SphereCollider : Component { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>The last clip played over the current one, for the host's screen.</summary>
        public AudioClip lastOneShot;
        float startedAt = float.NaN;

        public bool isPlaying => clip != null && Time.unscaledTime - startedAt < clip.length;
        public void Play() => startedAt = Time.unscaledTime;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }
}
