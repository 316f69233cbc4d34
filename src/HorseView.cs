using UnityEngine;

/// <summary>
/// A horse in the world. A tamed horse can be ridden: while mounted, its rider's move orders go to
/// it; LastHolder is the unit who rode it last. It is moving while its agent has a path left.
/// </summary>
public class HorseView : ViewInSpace
{
    [SerializeField] private bool _tamed = true;

    public bool Mount { get; set; }

    public bool Tamed => _tamed;

    public UnitView LastHolder { get; set; }

    public bool IsMoving => Agent.canMove && !Agent.reachedEndOfPath;

    /// <summary>
    /// The horse stays where it stands.
    /// </summary>
    public void Stop()
    {
        Agent.destination = transform.position;
        Agent.canMove = false;
    }
}
