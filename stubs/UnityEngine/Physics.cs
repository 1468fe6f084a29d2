// Stand-in for part of the Unity engine: colliders as boxes, trigger messages and Physics.Raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A box (center, size) in the object's local frame, scaled by its lossy scale.</summary>
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        [SerializeField] internal Vector3 m_Center;
        [SerializeField] internal Vector3 m_Size = Vector3.one;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        internal bool Active => !m_Destroyed && m_Enabled && m_GameObject.IsLive;

        internal Box GetBox()
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = Vector3.Scale(m_Size, t.lossyScale);
            return new Box
            {
                c = t.TransformPoint(m_Center),
                u = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
                e = new[] { Math.Abs(s.x) / 2f, Math.Abs(s.y) / 2f, Math.Abs(s.z) / 2f },
            };
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }
    }

    /// <summary>Stands for its mesh with a unit box.</summary>
    public class MeshCollider : Collider { }

    /// <summary>Oriented box: center, unit axes, half extents.</summary>
    internal struct Box
    {
        public Vector3 c;
        public Vector3[] u;
        public float[] e;
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only collider is set here; Unity's RaycastHit also carries point, normal and distance,
        /// which this stub lacks.
        /// </summary>
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() => s_Touching.Clear();

        /// <summary>The nearest enabled collider (triggers included) the ray enters within maxDistance;
        /// colliders the ray starts inside are not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = float.PositiveInfinity;
            foreach (Collider col in Colliders())
            {
                Box b = col.GetBox();
                Vector3 d = origin - b.c;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                bool inside = true, miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Vector3.Dot(d, b.u[i]), v = Vector3.Dot(dir, b.u[i]);
                    if (Math.Abs(o) > b.e[i]) inside = false;
                    if (Math.Abs(v) < 1e-9f) { if (Math.Abs(o) > b.e[i]) miss = true; continue; }
                    float t1 = (-b.e[i] - o) / v, t2 = (b.e[i] - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    tmin = Math.Max(tmin, t1);
                    tmax = Math.Min(tmax, t2);
                    if (tmin > tmax) miss = true;
                }
                if (miss || inside || tmin < 0f || tmin > maxDistance || tmin >= best) continue;
                best = tmin;
                hitInfo = new RaycastHit { collider = col };
            }
            return hitInfo.collider != null;
        }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (Component c in Engine.components) if (c is Collider col && col.Active) list.Add(col);
            return list;
        }

        /// <summary>Sends OnTriggerEnter/OnTriggerExit to both objects of each pair (one of them a trigger) that began or
        /// ended overlapping; a pair whose collider was disabled or deactivated ends too.</summary>
        internal static void CheckTriggers()
        {
            // Unlike Unity, which sends trigger messages only when at least one of the two objects
            // has a Rigidbody, this stub pairs any two active colliders where one is a trigger and
            // no Rigidbody is needed.
            List<Collider> cols = Colliders();
            var boxes = new Box[cols.Count];
            for (int i = 0; i < cols.Count; i++) boxes[i] = cols[i].GetBox();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!(a.isTrigger || b.isTrigger) || ReferenceEquals(a.m_GameObject, b.m_GameObject)) continue;
                    if (!Overlap(boxes[i], boxes[j])) continue;
                    now.Add((a, b));
                    if (!s_Touching.Contains((a, b))) entered.Add((a, b));
                }
            var exited = new List<(Collider, Collider)>();
            foreach (var pair in s_Touching)
                if (!now.Contains(pair) && !pair.Item1.m_Destroyed && !pair.Item2.m_Destroyed) exited.Add(pair);
            s_Touching = now;
            foreach (var (a, b) in exited) { Send(a, b, "OnTriggerExit"); Send(b, a, "OnTriggerExit"); }
            foreach (var (a, b) in entered) { Send(a, b, "OnTriggerEnter"); Send(b, a, "OnTriggerEnter"); }
        }

        static void Send(Collider to, Collider other, string message)
        {
            if (!to.m_GameObject.IsLive) return;
            foreach (Component c in to.m_GameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_AwakeSent && !mb.m_Destroyed) Engine.Send(mb, message, other);
        }

        /// <summary>Separating-axis test of two oriented boxes.</summary>
        static bool Overlap(Box a, Box b)
        {
            var R = new float[3, 3];
            var A = new float[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    R[i, j] = Vector3.Dot(a.u[i], b.u[j]);
                    A[i, j] = Math.Abs(R[i, j]) + 1e-6f;
                }
            Vector3 tv = b.c - a.c;
            float[] t = { Vector3.Dot(tv, a.u[0]), Vector3.Dot(tv, a.u[1]), Vector3.Dot(tv, a.u[2]) };
            for (int i = 0; i < 3; i++)
                if (Math.Abs(t[i]) > a.e[i] + b.e[0] * A[i, 0] + b.e[1] * A[i, 1] + b.e[2] * A[i, 2]) return false;
            for (int j = 0; j < 3; j++)
                if (Math.Abs(t[0] * R[0, j] + t[1] * R[1, j] + t[2] * R[2, j]) > a.e[0] * A[0, j] + a.e[1] * A[1, j] + a.e[2] * A[2, j] + b.e[j]) return false;
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    int i1 = (i + 1) % 3, i2 = (i + 2) % 3, j1 = (j + 1) % 3, j2 = (j + 2) % 3;
                    float ra = a.e[i1] * A[i2, j] + a.e[i2] * A[i1, j];
                    float rb = b.e[j1] * A[i, j2] + b.e[j2] * A[i, j1];
                    if (Math.Abs(t[i2] * R[i1, j] - t[i1] * R[i2, j]) > ra + rb) return false;
                }
            return true;
        }
    }
}
