// Stand-in for Unity's built-in components (UnityEngine): 2D physics bodies, colliders and raycasts (nothing is
// simulated), camera, animator, audio, particles and renderers. They hold their values and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        public float mass = 1;

        /// <summary>
        /// Velocity changes at once here, using the frame's deltaTime for Force; in Unity the force
        /// is applied at the next physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.deltaTime / mass;
        }
    }

    public sealed class HingeJoint2D : Behaviour
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public sealed class Collision2D
    {
        public Collision2D(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only enabled box colliders are tested, and a box that contains the origin is skipped,
        /// unlike Unity, which tests every 2D collider shape and by default reports a collider the
        /// ray starts in.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            Vector2 unit = direction.normalized;
            foreach (BoxCollider2D box in Engine.Objects.SelectMany(g => g.GetComponents<BoxCollider2D>()).Where(b => b.enabled))
            {
                Vector2 centre = (Vector2)box.transform.position + box.offset;
                Vector2 half = box.size / 2;
                if (Math.Abs(origin.x - centre.x) <= half.x && Math.Abs(origin.y - centre.y) <= half.y)
                {
                    continue;
                }
                float near = 0, far = distance;
                if (Slab(origin.x, unit.x, centre.x - half.x, centre.x + half.x, ref near, ref far) && Slab(origin.y, unit.y, centre.y - half.y, centre.y + half.y, ref near, ref far))
                {
                    distance = near;
                    hit.collider = box;
                    hit.point = origin + unit * near;
                }
            }
            return hit;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-6f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The screen is 1920x1080 pixels; the view is orthographicSize units from the centre to the top.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize * 2 / 1080;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 960) * unitsPerPixel, centre.y + (position.y - 540) * unitsPerPixel, centre.z);
        }
    }

    public sealed class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object value) && (bool)value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object value) ? (int)value : 0; }
        public void SetTrigger(string name) { parameters[name] = "trigger"; }
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying;

        /// <summary>
        /// Nothing sets isPlaying back to false here, while Unity clears it when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public sealed class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000;
    }

    public sealed class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public sealed class LineRenderer : Behaviour
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    // Plays on awake unless told not to; a looping system is alive while it plays, any other for its duration.
    public sealed class ParticleSystem : Component
    {
        private bool playing, playOnAwake = true, loop, emitting = true;
        private float duration = 1, stopTime, rate = 10;
        private int maxParticles = 10;
        private Particle[] particles = new Particle[0];

        public bool isPlaying
        {
            get { return playing && (loop || Time.time < stopTime); }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            playing = true;
            stopTime = Time.time + duration;
            particles = Enumerable.Repeat(new Particle { position = transform.position }, maxParticles).ToArray();
        }

        public void Stop()
        {
            playing = false;
        }

        public bool IsAlive()
        {
            return isPlaying;
        }

        public int GetParticles(Particle[] output)
        {
            int count = Math.Min(output.Length, particles.Length);
            Array.Copy(particles, output, count);
            return count;
        }

        public void SetParticles(Particle[] input, int size)
        {
            particles = input.Take(size).ToArray();
        }

        internal override void Awaken()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        public struct Particle
        {
            public Vector3 position;
        }

        public struct MinMaxCurve
        {
            public float constantMax;

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve { constantMax = constant };
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
            public bool loop { get { return system.loop; } set { system.loop = value; } }
            public bool playOnAwake { get { return system.playOnAwake; } set { system.playOnAwake = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
            public MinMaxCurve rateOverTime { get { return system.rate; } set { system.rate = value.constantMax; } }
        }
    }
}
