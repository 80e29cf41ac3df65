// Stand-in for the Unity engine's audio, animation, particles, renderers, materials and textures.
// Nothing is heard or drawn: each keeps the state the scripts set, and art is a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Stand-in record of the clips played with PlayOneShot, for the host.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public float length { get; set; }

        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    /// <summary>Playing sends the clip's events as messages to this object when their time passes.</summary>
    public class Animation : Behaviour
    {
        float playTime = -1;

        public AnimationClip clip { get; set; }

        public bool Play()
        {
            playTime = 0;
            return true;
        }

        internal void Step(float deltaTime)
        {
            if (playTime < 0) { return; }
            float from = playTime;
            playTime += deltaTime;
            foreach (AnimationEvent e in clip.events.ToArray())
            {
                if (e.time >= from && e.time < playTime) { gameObject.SendMessage(e.functionName, e.stringParameter); }
            }
            if (playTime >= clip.length) { playTime = -1; }
        }
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; internal set; }
        public Component colliderComponent { get; internal set; }
    }

    /// <summary>While active, casts one ray along its forward each frame; a hit is one particle
    /// collision.</summary>
    public class ParticleSystem : Component
    {
        internal ParticleCollisionEvent collision;

        internal bool Collide()
        {
            bool hit = Physics.Cast(new Ray(transform.position, transform.forward), out RaycastHit h, 100, ~0, false);
            collision = new ParticleCollisionEvent { intersection = h.point, colliderComponent = h.collider };
            return hit;
        }

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            if (collision.colliderComponent && collision.colliderComponent.gameObject == go) { collisionEvents.Add(collision); }
            return collisionEvents.Count;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>The same Material objects each time.</summary>
        public Material[] materials { get; set; } = new Material[0];
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>A blank placeholder of the given size; no pixels are kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
