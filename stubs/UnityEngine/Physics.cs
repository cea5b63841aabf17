// Stand-in for Unity's physics: every collider is a sphere (its radius times its largest scale);
// Raycast, SphereCast and OverlapSphere with layer masks. Bodies only hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each collider is tested as a sphere around its transformed center, so boxes and capsules are
    /// coarser than Unity's shapes.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual float LocalRadius => 0.5f;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return LocalRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        internal bool Overlaps(Collider other) =>
            (WorldCenter - other.WorldCenter).magnitude <= WorldRadius + other.WorldRadius;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float LocalRadius => radius;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        internal override float LocalRadius => Math.Max(radius, height / 2);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override float LocalRadius => size.magnitude / 2;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
        public Vector3 velocity, angularVelocity;
        /// <summary>
        /// The mode is ignored and the force goes straight into velocity, unlike Unity's default
        /// mode, which scales by mass and time step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += torque;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static IEnumerable<Collider> Active() =>
            Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);

        static bool Cast(Ray ray, float thickness, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var c in Active().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 oc = ray.origin - c.WorldCenter;
                float r = c.WorldRadius + thickness;
                float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
                if (disc < 0) continue;
                float d = -b - (float)Math.Sqrt(disc);
                // An origin inside the sphere gives a hit at distance 0, unlike Unity, whose
                // raycasts miss a collider containing their origin.
                if (d < 0) d = q <= 0 ? 0 : -b + (float)Math.Sqrt(disc);
                if (d < 0 || d > maxDistance || d >= best) continue;
                best = d;
                hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return hit.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => Cast(ray, 0, out hit, float.MaxValue, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Cast(ray, 0, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Cast(ray, 0, out hit, maxDistance, layerMask);
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask) => Cast(ray, radius, out hit, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, DefaultRaycastLayers);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Active().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.WorldCenter - position).magnitude <= c.WorldRadius + radius).ToArray();
    }
}
