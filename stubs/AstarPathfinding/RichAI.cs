// Stand-in for the A* Pathfinding Project's RichAI agent: with no navmesh here, the path is the straight
// line to the destination, walked at maxSpeed each frame while the agent is enabled.
using UnityEngine;

namespace Pathfinding
{
    public class RichAI : MonoBehaviour
    {
        public float maxSpeed = 1f;
        public float endReachedDistance = 0.01f;

        /// <summary>Where the agent goes; infinite (no destination) until set.</summary>
        public Vector3 destination = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

        bool HasDestination { get { return !float.IsInfinity(destination.x); } }

        /// <summary>The agent stands within endReachedDistance of the end of its path (the destination).</summary>
        public bool reachedEndOfPath { get { return reachedDestination; } }

        public bool reachedDestination
        {
            get { return HasDestination && Vector3.Distance(transform.position, destination) <= endReachedDistance; }
        }

        /// <summary>Asks for a new path; the straight path to the destination is always current.</summary>
        public void UpdatePath()
        {
        }

        void Update()
        {
            if (!HasDestination || maxSpeed <= 0f || reachedDestination) return;
            Vector3 to = destination - transform.position;
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
            transform.position = Vector3.MoveTowards(transform.position, destination, maxSpeed * Time.deltaTime);
        }
    }
}
