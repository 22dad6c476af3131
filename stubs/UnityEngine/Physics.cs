// Stand-in for the Unity engine, not the engine: sphere colliders, rays and rigidbodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A layer name that is not defined gets a new number here, 6 plus the count so far (8 for the
    /// first such name), where Unity's NameToLayer gives -1.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point, normal;
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["Ignore Raycast"] = 2 };

        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out var layer)) layers[layerName] = layer = 6 + layers.Count;
            return layer;
        }
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~4) =>
            SphereCast(ray, 0, out hitInfo, maxDistance, layerMask);

        // The nearest sphere of an active object along the ray, leaving out those that hold its start.
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (var go in Engine.scene.Where(g => g.live && (layerMask & (1 << g.layer)) != 0))
                foreach (var c in go.components.OfType<SphereCollider>())
                {
                    var center = go.transform.position;
                    var oc = ray.origin - center;
                    float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - (c.radius + radius) * (c.radius + radius);
                    if (cc <= 0 || b * b < cc) continue;
                    float t = -b - (float)Math.Sqrt(b * b - cc);
                    if (t < 0 || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                    var n = (ray.origin + ray.direction * t - center).normalized;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = center + n * c.radius, normal = n };
                    found = true;
                }
            return found;
        }
    }

    // Moved each step under gravity and the forces added, with a mass of 1.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        Vector3 force;

        public void AddForce(Vector3 force) => this.force += force;

        internal override void Tick(float dt)
        {
            velocity += (Physics.gravity + force) * dt;
            velocity *= Math.Max(0, 1 - drag * dt);
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }
}
