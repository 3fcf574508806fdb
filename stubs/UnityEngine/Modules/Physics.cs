// Stand-in for Unity's 3D physics: Physics queries, colliders, Rigidbody, joints, CharacterController, Collision (nothing is simulated; rays test the world-space boxes around enabled colliders of active objects, triggers included as in Unity's default; CharacterController.Move stops on the ground below; values set are kept).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f, min = Vector3.one * float.MaxValue, max = -min;
            for (int i = 0; i < 8; i++)
            {
                var p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                min = Vector3.Min(min, p); max = Vector3.Max(max, p);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        static bool Hit(Collider c, Vector3 o, Vector3 d, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Bounds b = c.bounds;
            float tmin = 0f, tmax = maxDistance; int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < b.min[i] || o[i] > b.max[i]) return false; continue; }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (axis < 0) return false;
            var n = Vector3.zero; n[axis] = -Mathf.Sign(d[axis]);
            hit = new RaycastHit { point = o + d * tmin, normal = n, distance = tmin, collider = c };
            return true;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var d = direction.normalized;
            var hits = new List<RaycastHit>();
            if (d == Vector3.zero) return hits.ToArray();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && c.LocalBounds.size.sqrMagnitude > 0f && (layerMask & (1 << c.gameObject.layer)) != 0 && Hit(c, origin, d, maxDistance, out var h)) hits.Add(h);
            // Results come sorted nearest first, whereas Unity leaves the order of RaycastAll
            // undefined.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : default(RaycastHit);
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Raycast(origin, direction, out _, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }
        internal Bounds bounds { get { var b = LocalBounds; return Physics.WorldBounds(transform, b.center, b.size); } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds; } }
    }

    public struct WheelFrictionCurve
    {
        public float stiffness { get; set; }
    }

    public sealed class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        /// <summary>
        /// Always false, and the torques and steer angle move nothing, whereas Unity reports the
        /// wheel touching the ground.
        /// </summary>
        public bool isGrounded { get { return false; } }
        public WheelFrictionCurve forwardFriction { get; set; } = new WheelFrictionCurve { stiffness = 1f };
        internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
        /// <summary>
        /// Gives the wheel center and the body's rotation, whereas Unity's pose also carries
        /// suspension travel, steering and spin.
        /// </summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat) { pos = transform.TransformPoint(center); quat = transform.rotation; }
    }

    public sealed class CharacterController : Collider
    {
        const float skinWidth = 0.08f;
        /// <summary>
        /// A fixed 1 by 2 by 1 box, whereas Unity's controller is a capsule sized by its height and
        /// radius.
        /// </summary>
        internal override Bounds LocalBounds { get { return new Bounds(Vector3.zero, new Vector3(1f, 2f, 1f)); } }
        public bool isGrounded { get; private set; }

        /// <summary>
        /// Only the ground straight below is checked, so sideways or upward motion passes through
        /// colliders; Unity's Move stops at or slides along whatever it meets.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 foot = bounds.center - new Vector3(0f, bounds.extents.y, 0f);
            var hit = motion.y > 0f ? default(RaycastHit) : Physics.RaycastAll(foot + Vector3.up * skinWidth, Vector3.down, skinWidth - motion.y + 0.001f).FirstOrDefault(h => !h.collider.isTrigger && h.collider != this);
            isGrounded = hit.collider != null;
            if (isGrounded) motion.y = hit.point.y - foot.y;
            transform.position += motion;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 centerOfMass { get; set; }
        public void Sleep() { velocity = angularVelocity = Vector3.zero; }

        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f / mass * Time.fixedDeltaTime;
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }
        /// <summary>
        /// Velocity changes at once, ignoring constraints and drag, whereas Unity applies the force
        /// at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += Change(force, mode); }
        /// <summary>
        /// Torque is divided by mass, whereas Unity divides it by the inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += Change(torque, mode); }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public sealed class CharacterJoint : Joint { }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.GetComponentInParent<Rigidbody>() : null; } }
    }
}
