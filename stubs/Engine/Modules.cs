// Stand-in for the engine's physics, rendering and sound modules. Physics compares boxes (centre =
// position, size = lossyScale) and sends the trigger and collision messages; rendering and sound
// only keep their state (no picture, no sound on these machines).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool _enabled = true;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isTrigger;
        /// <summary>
        /// The box is the object's position and lossyScale, with rotation ignored. A sphere
        /// collider gets a box too. Unity instead uses the collider's own shape, centre, size or
        /// radius.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class Rigidbody : Component { public bool isKinematic; }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            List<Collider> all = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToList();
            List<Bounds> boxes = all.Select(c => c.bounds).ToList();
            List<Rigidbody> bodies = all.Select(c => c.attachedRigidbody).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Colliders of one rigidbody are one body: they do not touch each other.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (boxes[i].Intersects(boxes[j]) && (bodies[i] == null || bodies[i] != bodies[j])) now.Add((all[i], all[j]));
            // Every overlapping pair gets messages here, even when neither collider has a
            // rigidbody. Unity sends collision and trigger messages only when a rigidbody is
            // involved.
            foreach ((Collider a, Collider b) p in now) Send(p, touching.Contains(p) ? "Stay" : "Enter");
            foreach ((Collider a, Collider b) p in touching) if (!now.Contains(p)) Send(p, "Exit");
            touching = now;
        }

        static void Send((Collider a, Collider b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            // Unity does send OnCollisionStay every physics step while two solid colliders keep
            // touching; this stub never sends it.
            if (!trigger && phase == "Stay") return;
            Deliver(p.a, p.b, trigger, phase);
            Deliver(p.b, p.a, trigger, phase);
        }

        // The message goes to the collider's object and, if another, to its rigidbody's object.
        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            object arg = trigger ? (object)other : new Collision { collider = other };
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                    if (!m.destroyed && m.enabled && g.activeInHierarchy) Engine.Call(m, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
    }
    public class MeshFilter : Component { public Mesh mesh; }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[1];
        bool instanced;
        public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; instanced = false; } }
        // The renderer's own copy of its materials, made on the first read after each assignment.
        public Material material { get { return materials.Length > 0 ? materials[0] : null; } set { shared = new[] { value }; instanced = false; } }
        public Material[] materials
        {
            get
            {
                if (!instanced) { shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray(); instanced = true; }
                return shared;
            }
        }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        // No sound on these machines.
        public void Play() { }
    }

    public class ParticleSystem : Component
    {
        internal Color startColor = Color.white;
        // Nothing is drawn on these machines.
        public void Play() { }
        public MainModule main { get { return new MainModule(this); } }
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem s) { system = s; }
            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value.color; } }
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
        }
    }
}
