// Stand-in for the engine's physics and camera (UnityEngine), plain: rigidbodies move by their
// velocity (no gravity, no pushing apart), colliders are boxes around their transform, and the
// camera looks along +z at a fixed screen size.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CollisionDetectionMode
    {
        Discrete,
        ContinuousSpeculative
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public CollisionDetectionMode collisionDetectionMode;

        public Vector3 position => transform.position;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Extent => Vector3.one;

        internal Vector3 Min => transform.position - Half;
        internal Vector3 Max => transform.position + Half;

        private Vector3 Half
        {
            get
            {
                Vector3 s = Vector3.Scale(Extent, transform.lossyScale) / 2;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        /// <summary>
        /// The collider's own rigidbody or its nearest ancestor's.
        /// </summary>
        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 Extent => size;
    }

    /// <summary>
    /// Upright (along y): its box is 2 radius wide and height tall.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;

        internal override Vector3 Extent => new Vector3(2 * radius, height, 2 * radius);
    }

    public class Collision
    {
        internal Collider other;

        /// <summary>
        /// The other collider's rigidbody object, or its own object where it has none.
        /// </summary>
        public GameObject gameObject => (other.Body ? other.Body.gameObject : other.gameObject);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
        public Vector2 textureCoord;
    }

    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        private static List<Collider> Colliders() => Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        /// <summary>
        /// Moves the rigidbodies, then sends each new overlap of two colliders of which one has a
        /// rigidbody: OnTriggerEnter (and OnTriggerStay while it lasts) where either is a trigger,
        /// else OnCollisionEnter; to both objects' scripts and their rigidbodies' objects'.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                rb.transform.position += rb.velocity * dt;
            }
            List<Collider> all = Colliders();
            List<Rigidbody> bodies = all.Select(c => c.Body).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((!ra && !rb) || ra == rb || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    bool first = !contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (first)
                        {
                            Notify("OnTriggerEnter", a, ra, b);
                            Notify("OnTriggerEnter", b, rb, a);
                        }
                        Notify("OnTriggerStay", a, ra, b);
                        Notify("OnTriggerStay", b, rb, a);
                    }
                    else if (first)
                    {
                        Notify("OnCollisionEnter", a, ra, new Collision { other = b });
                        Notify("OnCollisionEnter", b, rb, new Collision { other = a });
                    }
                }
            }
            contacts = now;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        private static void Notify(string message, Collider self, Rigidbody body, object arg)
        {
            var targets = self.gameObject.components.OfType<MonoBehaviour>().ToList();
            if (body && body.gameObject != self.gameObject)
            {
                targets.AddRange(body.gameObject.components.OfType<MonoBehaviour>());
            }
            foreach (MonoBehaviour script in targets)
            {
                Engine.Send(script, message, arg);
            }
        }

        /// <summary>
        /// The nearest collider on a layer in layerMask that the ray enters within maxDistance,
        /// with the point, its transform and the texture coordinate on the face it enters (0..1
        /// across that face).
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] min = { c.Min.x, c.Min.y, c.Min.z }, max = { c.Max.x, c.Max.y, c.Max.z };
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int face = 0;
                for (int k = 0; k < 3; k++)
                {
                    if (Math.Abs(d[k]) < 1e-9f)
                    {
                        if (o[k] < min[k] || o[k] > max[k])
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (min[k] - o[k]) / d[k], t2 = (max[k] - o[k]) / d[k];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        face = k;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || near < 0 || near > best)
                {
                    continue;
                }
                best = near;
                found = true;
                Vector3 p = ray.origin + ray.direction * near;
                float[] pt = { p.x, p.y, p.z };
                int u = face == 0 ? 2 : 0, v = face == 1 ? 2 : 1;
                hitInfo = new RaycastHit
                {
                    point = p,
                    transform = c.transform,
                    textureCoord = new Vector2((pt[u] - min[u]) / (max[u] - min[u]), (pt[v] - min[v]) / (max[v] - min[v]))
                };
            }
            return found;
        }
    }

    /// <summary>
    /// A perspective camera looking along +z (its rotation is not used), 60 degrees high, on a
    /// portrait screen of Width by Height pixels.
    /// </summary>
    public class Camera : Behaviour
    {
        public const float Width = 1080, Height = 1920;
        private static readonly float tan = (float)Math.Tan(Math.PI / 6);

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// position.z is the distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = position.z * tan, w = h * Width / Height;
            return transform.position + new Vector3((position.x / Width * 2 - 1) * w, (position.y / Height * 2 - 1) * h, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float h = d.z * tan, w = h * Width / Height;
            return new Vector3((d.x / w + 1) / 2 * Width, (d.y / h + 1) / 2 * Height, d.z);
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
    }
}
