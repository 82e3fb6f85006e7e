// Stand-in for Unity's meshes, renderers, camera, physics queries, particles and audio. Nothing is drawn
// or heard and nothing moves by itself: meshes, bounds, rays and projections are computed for real,
// forces change velocities, and what would be seen or heard is printed.
using System.Collections.Generic;
using System.Linq;
using Stubs;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        int[] tris = new int[0];
        Vector2[] uvs = new Vector2[0];
        Vector4[] tans = new Vector4[0];

        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = (Vector3[])value.Clone(); }
        public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }
        public Vector4[] tangents { get => (Vector4[])tans.Clone(); set => tans = (Vector4[])value.Clone(); }
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = default; return; }
            Vector3 min = verts[0], max = verts[0];
            foreach (var v in verts) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            var sum = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                var face = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]).normalized;
                for (int k = 0; k < 3; k++) sum[tris[i + k]] += face;
            }
            norms = sum.Select(n => n.normalized).ToArray();
        }

        internal Mesh Copy() => new Mesh { name = name + " Instance", verts = verts, norms = norms, tris = tris, uvs = uvs, tans = tans, bounds = bounds };

        /// <summary>The unit cube: four vertices a face, with its normals and uv.</summary>
        internal static Mesh Cube()
        {
            var v = new List<Vector3>();
            var n = new List<Vector3>();
            var uv = new List<Vector2>();
            var t = new List<int>();
            foreach (var d in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
            {
                var a = Vector3.Cross(d, d.y != 0 ? Vector3.forward : Vector3.up);
                var b = Vector3.Cross(d, a);
                int k = v.Count;
                v.AddRange(new[] { d - a - b, d + a - b, d + a + b, d - a + b }.Select(p => p * 0.5f));
                n.AddRange(Enumerable.Repeat(d, 4));
                uv.AddRange(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) });
                t.AddRange(new[] { k, k + 1, k + 2, k, k + 2, k + 3 });
            }
            var mesh = new Mesh { name = "Cube", vertices = v.ToArray(), normals = n.ToArray(), uv = uv.ToArray(), triangles = t.ToArray() };
            mesh.RecalculateBounds();
            return mesh;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool own;

        /// <summary>Copied from the shared mesh on first use, as in Unity.</summary>
        public Mesh mesh
        {
            get
            {
                if (!own) { sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy(); own = true; }
                return sharedMesh;
            }
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader of that name, while Unity gives null for a name it does not
        /// know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public sealed class Material : Object
    {
        public Color color = Color.white;

        public Material(Shader shader) { name = shader.name; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool own;

        /// <summary>Copied from the shared material on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!own && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); own = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; own = false; }
        }

        public Bounds bounds => Host.WorldBounds(transform, GetComponent<MeshFilter>()?.sharedMesh);
    }

    public sealed class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual Mesh Shape => GetComponent<MeshFilter>()?.sharedMesh;

        public Bounds bounds => Host.WorldBounds(transform, Shape);
    }

    public sealed class BoxCollider : Collider
    {
        internal override Mesh Shape => null;
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        internal override Mesh Shape => sharedMesh ?? base.Shape;
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1;
        public bool isKinematic;

        /// <summary>A force over one fixed step changes the velocity by force / mass × step.</summary>
        public void AddForce(Vector3 force)
        {
            // The velocity changes at once, whereas Unity applies a force during the next physics
            // step.
            if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Asleep only at exactly zero velocity, while Unity lets a body sleep once its motion
        /// stays below a threshold for a while.
        /// </summary>
        public bool IsSleeping() => velocity == Vector3.zero && angularVelocity == Vector3.zero;
    }

    public sealed class Collision
    {
        internal Collision(GameObject other, Vector3 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; }
        public Vector3 relativeVelocity { get; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            var hits = RaycastAll(ray, maxDistance);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>Against the world bounds of every enabled collider; one that holds the origin is not hit, as in Unity.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Host.Objects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed))
            {
                // Tests the collider's axis-aligned world bounds, not its shape, so a mesh or a
                // rotated box is hit where a Unity ray could pass by. There is also no layer mask.
                var b = c.bounds;
                float near = float.MinValue, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                    float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                    float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z;
                    float hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                    if (System.Math.Abs(d) < 1e-8f)
                    {
                        if (o < lo || o > hi) far = -1;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(near), distance = near });
            }
            return hits.ToArray();
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main =>
            Host.Objects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // Perspective: x and y of the view space at a depth, from a screen pixel.
        Vector3 View(Vector3 screen, float depth)
        {
            var tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((screen.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height * depth,
                               (screen.y / Screen.height * 2 - 1) * tan * depth, depth);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * View(position, 1));

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * View(position, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var unit = View(new Vector3(Screen.width, Screen.height), v.z);
            return new Vector3((v.x / unit.x + 1) / 2 * Screen.width, (v.y / unit.y + 1) / 2 * Screen.height, v.z);
        }
    }

    public sealed class ParticleSystem : Component
    {
        public int particleCount;
        public bool isPlaying, isPaused, playOnAwake = true;
        [SerializeField] internal Color color = Color.white;

        public MainModule main => new MainModule(this);

        internal override void Activate()
        {
            if (playOnAwake) Play();
        }

        public void Play() { isPlaying = true; isPaused = false; }
        public void Pause() { isPlaying = false; isPaused = true; }
        /// <summary>
        /// The count only grows: nothing is emitted over time and no particle dies, unlike Unity,
        /// whose count tracks live particles.
        /// </summary>
        public void Emit(int count) => particleCount += count;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxGradient startColor { get => system.color; set => system.color = value.color; }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }
    }

    public sealed class AudioClip : Object { }

    public sealed class Font : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, isPlaying;

        public void PlayOneShot(AudioClip sound) => Host.Output("[sound] " + sound?.name);

        public void Play()
        {
            // Stays true until set otherwise, because no clip ever ends, unlike Unity, where a
            // non-looping source stops at the clip's end.
            isPlaying = true;
            Host.Output("[bgm] " + clip?.name);
        }
    }
}
