// Stand-in for the Unity engine's physics and navigation (not the engine itself): a flat floor
// for the character controller and straight-line paths for the agents; only what src/ calls.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        // The stand-in's colliders are spheres of this radius around their object.
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
        // The floor at y = 0 stops what comes down onto it; off its edge nothing does.
        public void Move(Vector3 motion)
        {
            var from = transform.position;
            var to = from + motion;
            float edge = Engine.FloorSize / 2;
            if (from.y >= 0 && to.y < 0 && Math.Abs(to.x) <= edge && Math.Abs(to.z) <= edge)
            {
                to.y = 0;
            }
            transform.position = to;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    [Flags]
    public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        // Paths are straight lines, found at once, so none is pending.
        public bool pathPending;
        Vector3? destination;

        public float remainingDistance => destination == null ? 0 : Vector3.Distance(transform.position, destination.Value);

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        // The whole floor is walkable, so the path is a straight line.
        void Update()
        {
            if (isStopped || destination == null)
            {
                return;
            }
            var way = destination.Value - transform.position;
            float left = way.magnitude, step = speed * Time.deltaTime;
            transform.position = left <= step ? destination.Value : transform.position + way * (step / left);
        }
    }
}
