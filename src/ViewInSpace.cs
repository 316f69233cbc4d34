/*
 * Base MonoBehaviour for units in the world. Awake fetches the navigator, unit controller,
 * Animator, Seeker and A* agent that subclasses rely on. Each Update pushes BaseSpeed into the
 * agent's max speed and then calls LazyUpdate, whose counter subclasses read to do heavy work only
 * now and then.
 */
using Pathfinding;
using UnityEngine;

public class ViewInSpace : MonoBehaviour
{
    /// <summary>
    /// Agent speed pushed in on every Update, so changes take effect on the next frame.
    /// </summary>
    public float BaseSpeed = 1;
    protected bool _wasTargetReached = true;
    protected bool _targetReached = true;

    public SpawningPoint SpawningPoint;
    protected Seeker seeker;
    public IAstarAI Agent { get; private set; }
    public Animator Animator { get; private set; }
    public SpriteRenderer ActiveUnitMark;
    protected WorldNavigator _worldNavigator;
    protected UnitController _unitController;
    protected int _lazyUpdateCounter;
    
    protected virtual void Awake()
    {
        _worldNavigator = WorldNavigator.instance;
        _unitController = _worldNavigator.UnitsController;
        Animator = GetComponent<Animator>();
        seeker = GetComponentInChildren<Seeker>();
        Agent = GetComponentInChildren<IAstarAI>();
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// The agent moves at BaseSpeed; then LazyUpdate, where subclasses throttle work.
    /// </summary>
    protected virtual void Update()
    {
        Agent.maxSpeed = BaseSpeed;
        LazyUpdate();
    }

    public virtual void OnMouseDown()
    {
    }

    public virtual bool ApplyPosition(CellPosition position)
    {
        // The base version always moves, however close the position is.
        Agent.canMove = true;
        Agent.destination = new Vector3(position.X, position.Y, position.Z);
        transform.LookAt(new Vector3(position.X, position.Y, position.Z));

        return true;
    }

    public void SetUnitMarkAlpha(float alpha)
    {
        // The color is a struct copy, so it must be written back for the alpha to apply.
        var spaceMarkColor = ActiveUnitMark.color;
        spaceMarkColor.a = alpha;
        ActiveUnitMark.color = spaceMarkColor;
    }

    public virtual bool MoveToTarget(Vector3 target, bool run = false)
    {
        // The base version always accepts the target and returns true.
        Agent.canMove = true;
        Agent.destination = target;
        return true;
    }

    /// <summary>
    /// Counts the calls: the call that finds the counter at 30 is a lazy one for the subclasses,
    /// and the count starts again.
    /// </summary>
    protected virtual void LazyUpdate()
    {
        // The counter goes 0, 1, … 30 and then back to 0, a cycle of 31 calls.
        _lazyUpdateCounter = _lazyUpdateCounter >= 30 ? 0 : _lazyUpdateCounter + 1;
    }

}
