// Stands in for the A* Pathfinding Project: the scene's AstarPath with its graph scan, the Seeker, and
// the AIPath agent (IAstarAI) that moves towards its destination at its speed each frame and reports
// when it has arrived.
using UnityEngine;

public partial class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    /// <summary>The time of the last scan, as the package records it.</summary>
    public float lastScanTime { get; private set; }

    void Awake() => active = this;

    public void Scan() => lastScanTime = Time.realtimeSinceStartup;
}

namespace Pathfinding
{
    public interface IAstarAI
    {
        Vector3 destination { get; set; }
        bool canMove { get; set; }
        float maxSpeed { get; set; }
        bool reachedEndOfPath { get; }
    }

    public partial class Seeker : MonoBehaviour { }

    public partial class AIPath : MonoBehaviour, IAstarAI
    {
        public float maxSpeed { get; set; } = 5;
        public float endReachedDistance = 0.2f;
        public bool canMove { get; set; } = true;
        public Vector3 destination { get; set; } = Vector3.positiveInfinity;
        public bool reachedEndOfPath { get; private set; }

        void Update()
        {
            if (!canMove || float.IsInfinity(destination.x)) return;
            var to = destination - transform.position;
            var distance = to.magnitude;
            reachedEndOfPath = distance <= endReachedDistance;
            if (reachedEndOfPath) return;
            var step = Mathf.Min(maxSpeed * Time.deltaTime, distance - endReachedDistance);
            transform.position += to / distance * step;
            reachedEndOfPath = distance - step <= endReachedDistance;
        }
    }
}
