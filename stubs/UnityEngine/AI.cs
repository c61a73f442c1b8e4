// Stand-in for UnityEngine.AI (there is no navigation mesh): an agent walks in a straight line to its
// destination at its speed, facing the way it goes; NavMesh.SamplePosition answers the point itself.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Every point counts as on the mesh: the hit is the point itself.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour, IEngineTick
    {
        Vector3 m_Destination;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }

        public Vector3 destination
        {
            get { return hasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            return true;
        }

        void IEngineTick.EngineTick()
        {
            if (!hasPath || isStopped || Time.deltaTime <= 0f) return;
            Vector3 to = m_Destination - transform.position;
            float step = Mathf.Min(speed * Time.deltaTime, to.magnitude - stoppingDistance);
            if (step <= 0f) return;
            Vector3 dir = to.normalized;
            transform.position += dir * step;
            if (new Vector2(dir.x, dir.z).sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
        }
    }
}
