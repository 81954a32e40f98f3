// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (headless engine stand-in).
namespace UnityEngine.AI
{
    /// <summary>
    /// Walks its object in a straight line to the destination at speed units a second on the
    /// simulated clock (there is no navigation mesh), turning to face where it goes. Within the
    /// stopping distance it stands and keeps its path until ResetPath, Warp or a new destination.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool hasPath { get; private set; }
        public bool pathPending { get { return false; } }
        public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }
        public Vector3 velocity { get { return hasPath && !isStopped && remainingDistance > stoppingDistance ? (m_Destination - transform.position).normalized * speed : Vector3.zero; } }
        public Vector3 desiredVelocity { get { return velocity; } }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() { hasPath = false; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasPath = false; return true; }

        internal override void OnEngineAnimate()
        {
            if (!hasPath || isStopped) return;
            Vector3 to = m_Destination - transform.position;
            float distance = to.magnitude;
            if (distance <= stoppingDistance) return;
            float step = speed * Time.deltaTime;
            if (updateRotation && new Vector3(to.x, 0f, to.z).sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0f, to.z));
            transform.position = step >= distance ? m_Destination : transform.position + to / distance * step;
        }
    }
}
