// A plain stand-in for the Unity engine's physics and navigation, not Unity and not a physics engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    /// <summary>
    /// Only two of Unity's four force modes; Force and Acceleration are missing here.
    /// </summary>
    public enum ForceMode { Impulse, VelocityChange }

    // Each collider is taken as its axis-aligned box in world space around its object's position.
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        internal abstract Vector3 offset { get; }
        internal abstract Vector3 extents { get; }
        internal Vector3 min => transform.position + offset - extents;
        internal Vector3 max => transform.position + offset + extents;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 offset => center;
        internal override Vector3 extents => size / 2;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 offset => center;
        internal override Vector3 extents => new Vector3(radius, height / 2, radius);
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public float mass = 1;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode) => linearVelocity += mode == ForceMode.Impulse ? force / mass : force;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector2 textureCoord { get; internal set; }
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        const float Gravity = -9.81f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Cast(origin, direction.normalized, maxDistance, out _);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Cast(ray.origin, ray.direction, float.PositiveInfinity, out hitInfo);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Cast(start, (end - start).normalized, (end - start).magnitude, out hitInfo);

        static Collider[] Live() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();

        // The nearest collider that the ray enters within maxDistance. A ray that starts inside a
        // collider passes by it; one that starts on a face, going in, hits it at distance 0.
        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (Collider c in Live())
            {
                Vector3 min = c.min, max = c.max;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = origin[axis], d = direction[axis];
                    if (d == 0)
                    {
                        if (o < min[axis] || o > max[axis]) exit = -1;
                        continue;
                    }
                    float near = (min[axis] - o) / d, far = (max[axis] - o) / d;
                    enter = Math.Max(enter, Math.Min(near, far));
                    exit = Math.Min(exit, Math.Max(near, far));
                }
                if (enter < 0 || enter > exit || enter > maxDistance || enter >= nearest) continue;
                nearest = enter;
                Vector3 point = origin + direction * enter;
                // Where the hit lies across the collider's top face.
                var uv = new Vector2((point.x - min.x) / (max.x - min.x), (point.z - min.z) / (max.z - min.z));
                // Unity gives a textureCoord only for a MeshCollider and zero for any other
                // collider. This stub fills it for every collider, as the hit point's place across
                // the box in x and z, from 0 to 1.
                hitInfo = new RaycastHit { point = point, textureCoord = uv, transform = c.transform };
            }
            return nearest < float.PositiveInfinity;
        }

        // The physics step: agents and bodies move, then overlaps that begin or end send messages.
        internal static void Step()
        {
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
                if (agent.enabled) agent.Move();
            Collider[] colliders = Live();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) Move(body, colliders);

            // Any two overlapping enabled colliders make a pair here, even with no Rigidbody on
            // either side. Unity sends trigger and collision messages only when one side has a
            // Rigidbody.
            var now = new HashSet<(Collider, Collider)>();
            // Colliders of one object, or under one Rigidbody, never touch each other.
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                    if (Overlap(colliders[i], colliders[j], 0, 1, 2) && colliders[i].gameObject != colliders[j].gameObject
                        && (colliders[i].attachedRigidbody is not Rigidbody body || body != colliders[j].attachedRigidbody))
                        now.Add((colliders[i], colliders[j]));
            foreach ((Collider a, Collider b) in now.Except(touching))
            {
                string message = a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
                Send(a, b, message);
                Send(b, a, message);
            }
            // Only trigger exits are sent here. Unity also sends OnCollisionExit and the Stay
            // messages, which this stub never sends.
            foreach ((Collider a, Collider b) in touching.Except(now))
                if (a && b && (a.isTrigger || b.isTrigger))
                {
                    Send(a, b, "OnTriggerExit");
                    Send(b, a, "OnTriggerExit");
                }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b, params int[] axes) => axes.All(axis => a.min[axis] < b.max[axis] && b.min[axis] < a.max[axis]);

        // To the collider's own object, and to its Rigidbody's object where that is another.
        static void Send(Collider self, Collider other, string message)
        {
            object argument = message == "OnCollisionEnter" ? new Collision { gameObject = other.gameObject } : other;
            Engine.Send(self.gameObject, message, argument);
            Rigidbody body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject) Engine.Send(body.gameObject, message, argument);
        }

        // Gravity, then the velocity; a body that comes down onto a solid collider rests on its
        // top, its fall and its sliding stopped.
        static void Move(Rigidbody body, Collider[] colliders)
        {
            if (body.useGravity) body.linearVelocity.y += Gravity * Time.fixedDeltaTime;
            Collider own = colliders.FirstOrDefault(c => c.gameObject == body.gameObject && !c.isTrigger);
            float before = own ? own.min.y : 0;
            body.transform.position += body.linearVelocity * Time.fixedDeltaTime;
            if (!own || body.linearVelocity.y > 0) return;
            float? top = colliders
                .Where(c => !c.isTrigger && c.attachedRigidbody != body && Overlap(own, c, 0, 2)
                    && c.max.y <= before + 1e-4f && c.max.y >= own.min.y)
                .Select(c => (float?)c.max.y).Max();
            if (top == null) return;
            Vector3 position = body.transform.position;
            body.transform.position = new Vector3(position.x, top.Value - own.offset.y + own.extents.y, position.z);
            body.linearVelocity = Vector3.zero;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        // A straight line along the ground toward the destination, as there is no navmesh here.
        internal void Move()
        {
            if (isStopped || destination == null) return;
            Vector3 toward = destination.Value - transform.position;
            toward.y = 0;
            float step = Math.Min(speed * Time.deltaTime, toward.magnitude - stoppingDistance);
            if (step > 0) transform.position += toward.normalized * step;
        }
    }
}
