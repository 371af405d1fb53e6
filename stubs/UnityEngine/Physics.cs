// Stand-in for the Unity engine: plain physics with sphere colliders, rigidbodies, rays and
// navigation agents that walk straight to their destination.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual float extent => 0;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float extent => radius;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;

        /// <summary>
        /// The force acts over one physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity = velocity + force / mass * Time.deltaTime;
    }

    public class Collision
    {
        public Collider collider;
    }

    public class ControllerColliderHit { }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<T> Active<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>
        /// The nearest non-trigger collider that the ray enters; one that holds the origin is passed.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            Vector3 d = ray.direction.normalized;
            foreach (Collider c in Active<Collider>().Where(c => !c.isTrigger))
            {
                Vector3 o = ray.origin - c.transform.position;
                float b = Vector3.Dot(o, d), held = o.sqrMagnitude - c.extent * c.extent, disc = b * b - held;
                float t = -b - (float)Math.Sqrt(Math.Max(disc, 0));
                if (held > 0 && disc >= 0 && t >= 0 && t <= hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + d * t, distance = t };
                }
            }
            return hitInfo.collider;
        }

        /// <summary>
        /// One step: agents walk, rigidbodies fall and collide, and new trigger overlaps are sent.
        /// </summary>
        internal static void Step()
        {
            foreach (NavMeshAgent agent in Active<NavMeshAgent>().Where(a => a.enabled))
            {
                agent.Move();
            }
            foreach (Rigidbody body in Active<Rigidbody>())
            {
                if (body.useGravity)
                {
                    body.velocity = body.velocity + new Vector3(0, -9.81f, 0) * Time.deltaTime;
                }
                Vector3 move = body.velocity * Time.deltaTime;
                if (Raycast(new Ray { origin = body.transform.position, direction = move }, out RaycastHit hit, move.magnitude))
                {
                    body.transform.position = hit.point;
                    body.velocity = Vector3.zero;
                    Collider own = body.GetComponent<Collider>();
                    body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = hit.collider });
                    hit.collider.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = own });
                }
                else
                {
                    body.transform.position = body.transform.position + move;
                }
            }
            List<Collider> colliders = Active<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject))
                {
                    if (Vector3.Distance(trigger.transform.position, other.transform.position) < trigger.extent + other.extent)
                    {
                        now.Add((trigger, other));
                        // Trigger messages are sent here whether or not either object has a
                        // Rigidbody, though Unity needs a Rigidbody on one of the two.
                        if (!contacts.Contains((trigger, other)))
                        {
                            trigger.gameObject.SendMessage("OnTriggerEnter", other);
                            other.gameObject.SendMessage("OnTriggerEnter", trigger);
                        }
                    }
                }
            }
            // A pair that stops overlapping is only dropped, so no OnTriggerExit or OnTriggerStay
            // is ever sent, as Unity would send.
            contacts.Clear();
            contacts.UnionWith(now);
        }
    }

    /// <summary>
    /// Walks its object straight toward the destination at its speed, stopping stoppingDistance
    /// short of it; arriving ends the path.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool autoBraking = true;
        public Vector3 destination;
        bool stopped;

        public bool hasPath { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void Stop() => stopped = true;

        public void Resume() => stopped = false;

        internal void Move()
        {
            Vector3 way = destination - transform.position;
            float step = speed * Time.deltaTime, left = way.magnitude - stoppingDistance;
            if (hasPath && !stopped)
            {
                transform.position = transform.position + way.normalized * Math.Min(step, Math.Max(left, 0));
                hasPath = left > step;
            }
        }
    }
}
