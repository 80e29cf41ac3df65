// Stand-in for the Unity engine's physics and cameras: sphere colliders only, rays and overlaps,
// rigidbodies whose forces add to their velocities (bodies are not moved), and perspective cameras
// on an 800x600 screen.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }

        public abstract Vector3 ClosestPoint(Vector3 position);
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 outward = position - transform.position;
            return outward.magnitude <= radius ? position : transform.position + outward.normalized * radius;
        }

        /// <summary>The distance along the ray to where it enters the sphere; a ray that starts
        /// inside does not hit it.</summary>
        internal bool Intersect(Ray ray, out float distance)
        {
            Vector3 toOrigin = ray.origin - transform.position;
            float b = Vector3.Dot(toOrigin, ray.direction);
            float disc = b * b - (toOrigin.sqrMagnitude - radius * radius);
            distance = disc < 0 ? -1 : -b - MathF.Sqrt(disc);
            return distance >= 0;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        /// <summary>
        /// Mass is ignored and the velocity changes at once, unlike Unity, which divides Force and
        /// Impulse by mass and applies them in its physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);

        static Vector3 Change(Vector3 amount, ForceMode mode) => mode == ForceMode.Force || mode == ForceMode.Acceleration ? amount * Time.deltaTime : amount;
    }

    public class CharacterJoint : Component
    {
        public float breakForce { get; set; } = float.PositiveInfinity;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.GetComponent<Rigidbody>();
    }

    public static class Physics
    {
        /// <summary>The nearest active collider on the layer mask within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Cast(ray, out hitInfo, maxDistance, layerMask, true);

        internal static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, bool hitTriggers)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (SphereCollider c in PlayerLoop.Active<SphereCollider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (hitTriggers || !c.isTrigger)))
            {
                if (c.Intersect(ray, out float distance) && distance <= hitInfo.distance)
                {
                    Vector3 point = ray.origin + ray.direction * distance;
                    hitInfo = new RaycastHit { point = point, normal = (point - c.transform.position).normalized, distance = distance, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            PlayerLoop.Active<SphereCollider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// Screen size and field of view are fixed here, unlike Unity, which reads them from the
        /// screen and the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = MathF.Tan(MathF.PI / 6); // a 60 degree vertical field of view
            Vector3 view = new Vector3((position.x / 400f - 1) * tan * 800f / 600f, (position.y / 300f - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * view);
        }
    }
}
