// Stand-in for Unity's physics: spheres are the one collider. Raycast finds the nearest sphere
// that a ray enters, and spheres that start to overlap get OnTriggerEnter. Rigidbody holds the
// angular velocity that torque changes; nothing is simulated beyond that.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    /// <summary>Its centre is its transform's position.</summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        static List<SphereCollider> Live() => Engine.spheres.FindAll(s => !s.destroyed && !s.gameObject.asset && s.gameObject.activeInHierarchy);

        /// <summary>A ray that starts inside a sphere does not hit it, as for Unity's convex colliders.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool found = false;
            Vector3 d = direction.normalized;
            foreach (var sphere in Live())
            {
                Vector3 center = sphere.transform.position;
                Vector3 offset = origin - center;
                float c = Vector3.Dot(offset, offset) - sphere.radius * sphere.radius;
                float b = Vector3.Dot(offset, d);
                float discriminant = b * b - c;
                if (c <= 0 || discriminant < 0) continue;
                float t = -b - MathF.Sqrt(discriminant);
                if (t < 0 || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                found = true;
                Vector3 point = origin + d * t;
                hitInfo = new RaycastHit { collider = sphere, point = point, normal = (point - center) / sphere.radius, distance = t };
            }
            return found;
        }

        internal static void Triggers()
        {
            var live = Live();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            var entered = new List<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    var pair = (live[i], live[j]);
                    if ((live[i].transform.position - live[j].transform.position).magnitude >= live[i].radius + live[j].radius) continue;
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                Engine.Trigger(a, b);
                Engine.Trigger(b, a);
            }
        }
    }

    public enum ForceMode { Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;

        /// <summary>Torque in the body's own axes, applied over this frame's deltaTime.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + transform.rotation * torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }
}
