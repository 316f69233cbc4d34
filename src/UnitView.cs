/*
 * Base view for units that move on A* paths. MoveToTarget and ApplyPosition set the agent's
 * destination and speed, and Update chooses walk, run or the queued next animation from whether
 * the agent is still travelling and how fast. Walking is 3.5 and running 6, the same 6 the
 * animation choice tests. The class also holds the hero, active flag, UI icon and map icon that
 * subclasses use, plus empty team and guard hooks that CowboyUnitView overrides.
 */
using core.common.team;
using core.rpg.attribute;
using Pathfinding;
using UnityEngine;

public class UnitView : ViewInSpace
{
    protected const float STACK_DISTANCE = 0.1f;

    protected Material _material;
    protected bool _isActive;
    protected Color defaultColor;
    protected CellPosition _currentPosition;
    protected Hero _hero;
    protected Vector3 _lastPosition;
    
    protected System.DateTime _timeToDestroy = System.DateTime.MaxValue;
    /// <summary>
    /// Call counter that CowboyUnitView.checkForZombie uses to scan only every 60th call.
    /// </summary>
    protected int _zombiesFramesCounter;
    protected int _spawningPointsFramesCounter;
    /// <summary>
    /// Animation to show once the agent stops; MoveToTarget resets it to idle.
    /// </summary>
    protected string _nextAnimationToPlay = PlayerAnimationType.BASE_IDLE_ANIM;
    protected UnitUiButton _uiUnitIcon;
    protected GameObject _rightHand;
    protected GameObject _mapIcon;
    [SerializeField]
    protected WeaponView _weaponView;
    protected WorldSceneObjectsAccessor _worldSceneObjectsAccessor;
    /// <summary>
    /// Default stop distance of 0.3, which selection and right-click code put back on the agent.
    /// </summary>
    protected float _standartStopDistance = 0.3f;

    /// <summary>
    /// The unit stands at the position with its hero.
    /// </summary>
    public virtual void Init(Hero hero, TeamPlayer teamPlayer, Vector3 position)
    {
        _hero = hero;
        _worldSceneObjectsAccessor = _worldNavigator.WorldSceneObjectsAccessor;
        transform.position = position;
        _lastPosition = position;
    }

    /// <summary>
    /// The animator plays the run (at run speed) or the walk while the agent is on its way, and
    /// the next animation once it has arrived.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        // An infinite destination x counts as no destination.
        bool moving = Agent.canMove && !Agent.reachedEndOfPath && !float.IsInfinity(Agent.destination.x);
        string animation = moving ? (BaseSpeed >= 6 ? PlayerAnimationType.BASE_RUN_ANIM : PlayerAnimationType.BASE_WALK_ANIM) : _nextAnimationToPlay;
        // Play is called only when the state differs, so the running animation is not restarted
        // every frame.
        if (!Animator.GetCurrentAnimatorStateInfo(0).IsName(animation))
        {
            Animator.Play(animation);
        }
    }

    public bool isInInteractiveZone(Transform currentObject)
    {
        return Vector3.Distance(this.transform.position, currentObject.position) < 4; // is in  4 units from this GO
    }

    public override bool MoveToTarget(Vector3 target, bool run = true)
    {
        // Units with morale 0 or below refuse to move and report false.
        if (_hero.getAttributeInt(RPGAttribute.MORALE) <= 0)
        {
            return false;
        }
        
        // A target within 1 unit stops the agent in place and returns false. Farther targets are
        // set at speed 6 when running or 3.5 when walking.
        if (Vector3.Distance(target, transform.position) > 1)
        {
            Agent.canMove = true;
            Agent.destination = target;
            _currentPosition = new CellPosition(target);
            if (run)
            {
                BaseSpeed = 6;
            }
            else
            {
                BaseSpeed = 3.5f;
            }
            _nextAnimationToPlay = PlayerAnimationType.BASE_IDLE_ANIM;
            return true;
        }
        Agent.canMove = false;
        Agent.destination = transform.position;
        _currentPosition = new CellPosition(transform.position);
        return false;
    }
    
    public override bool ApplyPosition(CellPosition position)
    {
        // Resets the target-reached flags on every call, even when the position repeats.
        _wasTargetReached = false;
        _targetReached = false;
        if (_currentPosition != null && _currentPosition.isSame(position))
        {
            return false;
        }
        _currentPosition = position;
        // The agent moves only when farther than its stop distance plus 0.3; with the default 0.3
        // that is beyond 0.6. Nearer positions are still recorded and return true.
        if (Vector3.Distance(position.getVector3Position(), transform.position) > ((AIPath) Agent).endReachedDistance + 0.3f)
        {
            Agent.canMove = true;
            Agent.destination = new Vector3(position.X, position.Y, position.Z);
            transform.LookAt(new Vector3(position.X, position.Y, position.Z));
        }

        return true;
    }

    public bool isMovementAnimPlaying()
    {
        // CowboyUnitView uses this to run zombie checks only while the unit is walking or running.
        return Animator.GetCurrentAnimatorStateInfo(0).IsName(PlayerAnimationType.BASE_RUN_ANIM) ||
            Animator.GetCurrentAnimatorStateInfo(0).IsName(PlayerAnimationType.BASE_WALK_ANIM);
    }

    public virtual void JoinToTeam()
    {
    }

    public virtual void LeaveTeam()
    {
    }

    public virtual void goGuard()
    {
    }

    public virtual void leaveGuardMode()
    {
    }

    public bool IsActive
    {
        get { return _isActive; }
        set { _isActive = value; }
    }

    public Hero Hero
    {
        get { return _hero; }
        set { _hero = value; }
    }

    public UnitUiButton UiUnitIcon
    {
        get { return _uiUnitIcon; }
        set { _uiUnitIcon = value; }
    }

    public float StandartStopDistance => _standartStopDistance;

    public Color DefaultColor
    {
        get { return defaultColor; }
        set { defaultColor = value; }
    }

    public GameObject MapIcon
    {
        get { return _mapIcon; }
        set { _mapIcon = value; }
    }
}
