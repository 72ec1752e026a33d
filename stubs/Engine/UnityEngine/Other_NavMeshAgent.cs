// Stand-in for UnityEngine.AI.NavMeshAgent. There is no navigation mesh: the whole world is walkable and a path is
// the straight line to the destination, found at once (pathPending is always false). Each fixed step
// (Physics.SimulateTriggers calls StepAll) an enabled, not stopped agent on an active object speeds up by
// acceleration toward speed, turns toward the way it goes by angularSpeed and moves toward the destination until it
// is within stoppingDistance. Disabling the agent drops its path.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;
        bool pathSet;
        float currentSpeed;
        Vector3 currentVelocity;
        bool stopped;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }

        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return pathSet && isActiveAndEnabled; } }
        public Vector3 velocity { get { return hasPath ? currentVelocity : Vector3.zero; } }

        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            destination = target;
            pathSet = true;
            return true;
        }

        public void Stop()
        {
            stopped = true;
            currentSpeed = 0f;
            currentVelocity = Vector3.zero;
        }

        public void Resume() { stopped = false; }

        internal static void StepAll(float dt)
        {
            foreach (NavMeshAgent agent in SceneQuery.Live<NavMeshAgent>()) agent.Step(dt);
        }

        void Step(float dt)
        {
            if (!enabled)
            {
                pathSet = false;
                currentSpeed = 0f;
                currentVelocity = Vector3.zero;
                return;
            }
            if (!pathSet || stopped) return;
            Vector3 pos = transform.position;
            Vector3 toGoal = destination - pos;
            float dist = toGoal.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f)
            {
                currentSpeed = 0f;
                currentVelocity = Vector3.zero;
                return;
            }
            currentSpeed = Math.Min(speed, currentSpeed + acceleration * dt);
            float stepLen = Math.Min(currentSpeed * dt, dist);
            Vector3 dir = toGoal / dist;
            transform.position = pos + dir * stepLen;
            currentVelocity = dt > 0f ? dir * (stepLen / dt) : Vector3.zero;

            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-8f)
                transform.forward = Vector3.RotateTowards(transform.forward, flat.normalized, angularSpeed * Mathf.Deg2Rad * dt, 0f);
        }
    }
}
