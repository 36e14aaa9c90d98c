// Stand-in for the Unity engine's built-in components: Camera, SpriteRenderer, ParticleSystem,
// audio and plain 2D physics. Nothing is drawn or heard; each keeps the state the scripts read,
// and circles that overlap send the trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An asset the scene refers to by name; the host makes blank ones.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>
        /// Orthographic: the screen's centre is the camera's position.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(
                p.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                p.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
                p.z + position.z);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }

    public class Rigidbody2D : Component
    {
        public bool freezeRotation;

        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// Each fixed step: every two enabled circles that overlap, at least one of them on a
    /// Rigidbody2D and not both on the same one, are touching. Their objects, and the object of a
    /// Rigidbody2D above each collider, hear OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D.
    /// </summary>
    internal static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static float Radius(Collider2D c)
        {
            Vector3 s = c.transform.lossyScale;
            return (c as CircleCollider2D)?.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) ?? 0f;
        }

        internal static void Step()
        {
            var active = colliders.Where(c => c.enabled && Engine.Live(c.gameObject))
                .Select(c => (collider: c, body: c.GetComponentInParent<Rigidbody2D>(), centre: (Vector2)c.transform.position, radius: Radius(c)))
                .ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < active.Length; i++)
                for (int j = i + 1; j < active.Length; j++)
                {
                    var a = active[i];
                    var b = active[j];
                    if (a.body == b.body)
                        continue;
                    float dx = a.centre.x - b.centre.x, dy = a.centre.y - b.centre.y, r = a.radius + b.radius;
                    if (dx * dx + dy * dy < r * r)
                        now.Add((a.collider, b.collider));
                }

            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
                Tell(pair, "OnTriggerExit2D");
            foreach (var pair in now)
                Tell(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }

        static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed)
                return;
            var receivers = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.GetComponentInParent<Rigidbody2D>();
            if (body != null && body.gameObject != self.gameObject)
                receivers.Add(body.gameObject);
            foreach (GameObject go in receivers)
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed && Engine.Live(go))
                        Engine.Send(mb, message, other);
        }
    }
}
