// Stand-in for Unity's physics as the scripts use it: axis-aligned box colliders on layers,
// raycasts that find the nearest one, and OnTriggerEnter when a collider starts to overlap a
// trigger. Rigidbody takes forces and adds no motion.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual void GetBounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            min = c - s;
            max = c + s;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public void AddForce(Vector3 force) { }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<Collider> Active()
        {
            foreach (Component c in Engine.ActiveComponents())
                if (c is Collider col && col.enabled) yield return col;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider col in Active())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                Vector3 min, max, normal;
                col.GetBounds(out min, out max);
                float t;
                if (!Intersect(ray, min, max, out t, out normal) || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, normal = normal, distance = t, collider = col };
            }
            return hitInfo.collider != null;
        }

        // Slab test; a ray that starts inside a box does not hit it, as in Unity.
        static bool Intersect(Ray ray, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
        {
            float tMin = 0, tMax = float.MaxValue;
            int axisHit = -1;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            bool inside = true;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (o[i] < lo[i] || o[i] > hi[i]) inside = false;
                if (Math.Abs(d[i]) < 1E-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; normal = Vector3.zero; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                float s = -1;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
                if (t1 > tMin) { tMin = t1; axisHit = i; sign = s; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) { distance = 0; normal = Vector3.zero; return false; }
            }
            distance = tMin;
            normal = Vector3.zero;
            if (inside || axisHit < 0) return false;
            if (axisHit == 0) normal.x = sign; else if (axisHit == 1) normal.y = sign; else normal.z = sign;
            return true;
        }

        /// <summary>Sends OnTriggerEnter to both objects when a pair with a trigger starts to overlap.</summary>
        internal static void Contacts(HashSet<long> touching)
        {
            List<Collider> all = new List<Collider>(Active());
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Pairs here fire whatever their Rigidbody. In Unity, a trigger message needs
                    // a Rigidbody on at least one of the two colliders. In this stub, any enabled
                    // trigger that overlaps an enabled collider on another object sends
                    // OnTriggerEnter.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
                    Vector3 amin, amax, bmin, bmax;
                    a.GetBounds(out amin, out amax);
                    b.GetBounds(out bmin, out bmax);
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
                    long key = ((long)a.GetHashCode() << 32) ^ (uint)b.GetHashCode();
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    Send(a.gameObject, b);
                    if (a && b) Send(b.gameObject, a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(GameObject go, Collider other)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.CallMessage(mb, "OnTriggerEnter", other);
        }
    }
}
