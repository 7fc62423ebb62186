// Stand-in for the Unity engine (UnityEngine): components that only hold state (Animator, Animation, AudioSource,
// ParticleSystem, LineRenderer, Canvas) and 2D physics. Nothing is drawn or simulated beyond this: a Rigidbody2D moves
// by its velocity each physics step, OverlapCircleAll tests collider positions, and contacts are reported by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        public float speed = 1;
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && (bool)v; }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        /// <summary>
        /// The trigger stays set here, since no state machine consumes it; Unity resets a trigger
        /// once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { m_Params[name] = true; }
        public string lastPlayed;
        public void Play(string stateName) { lastPlayed = stateName; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public string clipName;
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string animation) { clipName = animation; isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool mute, loop, playOnAwake;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip this source has played (host and tests).</summary>
        [NonSerialized] public readonly List<string> Played = new List<string>();
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even with no clip, while in Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; if (clip != null) Played.Add(clip.name); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { if (c != null) Played.Add(c.name); }
        /// <summary>
        /// volumeScale is ignored in this stub.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class LineRenderer : Renderer
    {
        Vector3[] m_Points = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1, endWidth = 1;
        public bool useWorldSpace = true;
        public int positionCount { get { return m_Points.Length; } set { Array.Resize(ref m_Points, value); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { m_Points[index] = position; }
        public Vector3 GetPosition(int index) { return m_Points[index]; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
        public void AddTorque(float torque) { angularVelocity += torque / mass * Time.fixedDeltaTime; }
        public Vector2 position { get { return transform.position; } }
        public void MovePosition(Vector2 p) { transform.position = p; }

        internal void Step(float dt)
        {
            if (!simulated || isKinematic || bodyType != RigidbodyType2D.Dynamic) return;
            velocity += Physics2D.gravity * gravityScale * dt;
            // Only gravity and velocity move the body, and colliders, drag and angularVelocity are
            // ignored, so bodies pass through each other, unlike in Unity.
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class PolygonCollider2D : Collider2D { }
    public class EdgeCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            // Only the collider's transform position is tested, and its shape, size, radius and
            // offset are ignored, unlike Unity, which tests overlapping shapes.
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && Vector2.Distance(c.transform.position, point) <= radius).ToArray();
        }

        /// <summary>The host reports that two objects touched: trigger or collision messages go to both, as Unity sends them.</summary>
        public static void ReportContact(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            // Unlike Unity, these messages go out even when neither object has a Rigidbody2D.
            if ((ca != null && ca.isTrigger) || (cb != null && cb.isTrigger))
            {
                a.SendMessage("OnTriggerEnter2D", cb, SendMessageOptions.DontRequireReceiver);
                b.SendMessage("OnTriggerEnter2D", ca, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                a.SendMessage("OnCollisionEnter2D", new Collision2D { collider = cb, otherCollider = ca }, SendMessageOptions.DontRequireReceiver);
                b.SendMessage("OnCollisionEnter2D", new Collision2D { collider = ca, otherCollider = cb }, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class Collider : Component { }

    public static class Physics
    {
        // No 3D colliders exist in this 2D game.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
    }
}
