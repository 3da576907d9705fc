// Stand-in for Unity's physics: colliders as axis-aligned boxes around their transform,
// CharacterController, Rigidbody records, raycasts (triggers included, as in Unity 4; a ray that
// starts inside a collider does not hit it), trigger messages and layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Treats every collider as an axis-aligned box centred on its transform's position and sized
    /// by Size, so rotation and scale are ignored; Unity applies both, as well as a BoxCollider's
    /// center offset.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        internal virtual Vector3 Size() => Vector3.zero;

        internal (Vector3 min, Vector3 max) Box()
        {
            Vector3 c = transform.position, half = Size() / 2f;
            return (c - half, c + half);
        }

        internal bool Overlaps(Collider other, Vector3 offset)
        {
            var (a0, a1) = Box();
            var (b0, b1) = other.Box();
            return a0.x + offset.x < b1.x && b0.x < a1.x + offset.x && a0.y + offset.y < b1.y && b0.y < a1.y + offset.y
                && a0.z + offset.z < b1.z && b0.z < a1.z + offset.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override Vector3 Size() => size;
    }

    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;

        public float radius { get; set; } = 0.5f;

        public Vector3 velocity { get; private set; }

        internal override Vector3 Size() => new Vector3(2f * radius, height, 2f * radius);

        /// <summary>Moves across the ground at the given speed, sliding along and stopping short of solid colliders in the way.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            // Any vertical speed is dropped and no gravity is added, whereas Unity's SimpleMove
            // applies gravity.
            Vector3 step = new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            List<Collider> solids = Physics.Colliders()
                .Where(c => !c.isTrigger && !c.transform.IsUnder(transform) && !Overlaps(c, Vector3.zero)).ToList();
            Vector3 moved = Vector3.zero;
            foreach (Vector3 part in new[] { new Vector3(step.x, 0f, 0f), new Vector3(0f, 0f, step.z) })
            {
                float lo = 0f, hi = 1f;
                if (!solids.Any(c => Overlaps(c, moved + part)))
                    lo = 1f;
                for (int i = 0; i < 12 && lo < 1f; i++)
                {
                    float mid = (lo + hi) / 2f;
                    if (solids.Any(c => Overlaps(c, moved + part * mid)))
                        hi = mid;
                    else
                        lo = mid;
                }
                moved += part * lo;
            }
            transform.position += moved;
            velocity = Time.deltaTime > 0f ? moved / Time.deltaTime : Vector3.zero;
            // Always true here; Unity returns whether the controller is grounded.
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        /// <summary>
        /// Velocity is only stored and nothing moves the body, unlike Unity's physics step.
        /// </summary>
        public Vector3 velocity { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public float distance { get; internal set; }

        public Transform transform => collider is null ? null : collider.transform;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(Engine.Layers, layerName);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        internal static IEnumerable<Collider> Colliders() =>
            Engine.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero)
                return false;
            foreach (Collider c in Colliders())
            {
                if ((1 << c.gameObject.layer & layerMask) == 0)
                    continue;
                var (min, max) = c.Box();
                double near = double.NegativeInfinity, far = double.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    double o = Pick(origin, axis), v = Pick(d, axis), lo = Pick(min, axis), hi = Pick(max, axis);
                    if (Math.Abs(v) < 1e-9)
                        miss = o < lo || o > hi;
                    else
                    {
                        double t1 = (lo - o) / v, t2 = (hi - o) / v;
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                }
                if (miss || near > far || near < 0 || near > distance || hitInfo.collider is not null && near >= hitInfo.distance)
                    continue;
                hitInfo = new RaycastHit { collider = c, distance = (float)near };
            }
            return hitInfo.collider is not null;
        }

        static float Pick(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        /// <summary>Sends OnTriggerEnter/Stay/Exit to both objects of each pair where a trigger overlaps another collider.</summary>
        internal static void Triggers(HashSet<(Collider, Collider)> touching)
        {
            List<Collider> all = Colliders().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // A pair needs only one trigger and no Rigidbody, whereas Unity sends trigger messages
            // only when one side has a Rigidbody or CharacterController.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j], Vector3.zero))
                        now.Add((all[i], all[j]));
            foreach (var (a, b) in now)
            {
                if (!touching.Contains((a, b)))
                    Both(a, b, "OnTriggerEnter");
                Both(a, b, "OnTriggerStay");
            }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && a && b)
                    Both(a, b, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Both(Collider a, Collider b, string message)
        {
            Engine.Send(a.gameObject, message, b);
            Engine.Send(b.gameObject, message, a);
        }
    }
}
