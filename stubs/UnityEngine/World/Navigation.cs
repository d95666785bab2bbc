// Stand-in for Unity's navigation (UnityEngine.AI): NavMeshAgent walks its transform straight
// toward its destination at its speed each frame and faces where it goes; NavMeshObstacle keeps its
// values. The whole world counts as walkable navmesh; headless.
namespace UnityEngine.AI
{
    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }

    public sealed class NavMeshAgent : Behaviour, IEngineUpdate
    {
        [SerializeField] float m_Speed = 3.5f;
        [SerializeField] float m_StoppingDistance;
        [SerializeField] bool m_UpdateRotation = true;

        Vector3 target;
        bool stopped;
        int lastSeenFrame = -10;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public float stoppingDistance { get { return m_StoppingDistance; } set { m_StoppingDistance = value; } }
        public bool updateRotation { get { return m_UpdateRotation; } set { m_UpdateRotation = value; } }
        public bool hasPath { get; private set; }
        /// <summary>
        /// Always false here because a path is ready at once. In Unity the path is computed over
        /// time, so pathPending can stay true for a frame or more after SetDestination.
        /// </summary>
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get; private set; }

        /// <summary>Whether the agent works now; one coming on (again) starts without a path, as in Unity.</summary>
        bool Wake()
        {
            if (!isActiveAndEnabled)
                return false;
            if (lastSeenFrame < Time.frameCount - 1)
                ResetPath();
            lastSeenFrame = Time.frameCount;
            return true;
        }

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!Wake())
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            hasPath = true;
            return true;
        }

        /// <summary>A stopped agent keeps its path and stands still until set going again.</summary>
        public bool isStopped
        {
            get { return stopped; }
            set
            {
                if (!Wake())
                    Debug.LogError("\"isStopped\" can only be called on an active agent that has been placed on a NavMesh.");
                else
                    stopped = value;
            }
        }

        /// <summary>The straight distance to the destination; 0 without a path.</summary>
        public float remainingDistance
        {
            get
            {
                Wake();
                return hasPath ? Vector3.Distance(transform.position, target) : 0f;
            }
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        void IEngineUpdate.EngineUpdate()
        {
            if (!Wake())
                return;
            velocity = Vector3.zero;
            if (!hasPath || stopped || Time.deltaTime <= 0f)
                return;
            var to = target - transform.position;
            float distance = to.magnitude;
            // The agent moves at full speed from its first frame and halts at the stopping
            // distance with no easing. Unity's agent speeds up and slows down according to its
            // acceleration.
            float step = Mathf.Min(m_Speed * Time.deltaTime, distance - m_StoppingDistance);
            if (step <= 0f)
                return;
            var direction = to / distance;
            transform.position += direction * step;
            velocity = direction * (step / Time.deltaTime);
            var flat = new Vector3(direction.x, 0f, direction.z);
            // The agent turns at once to face its motion, whereas Unity turns it at the agent's
            // angular speed.
            if (m_UpdateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
        [SerializeField] NavMeshObstacleShape m_Shape = NavMeshObstacleShape.Capsule;
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] bool m_Carving;
        [SerializeField] bool m_CarveOnlyStationary = true;

        public NavMeshObstacleShape shape { get { return m_Shape; } set { m_Shape = value; } }
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public bool carving { get { return m_Carving; } set { m_Carving = value; } }
        public bool carveOnlyStationary { get { return m_CarveOnlyStationary; } set { m_CarveOnlyStationary = value; } }
    }
}
