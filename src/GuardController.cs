/*
 * Holds a hero's guard state: whether it guards and which map object. CowboyUnitView.goGuard reads
 * GuardedObject and sets IsGuard, and leaveGuardMode clears both.
 */
using core.common.team;
using UnityEngine;

public class GuardController
{
    private WorldNavigator _worldNavigator;
    private Hero _hero;
    private bool _isGuard;
    private MapObject _guardedObject;

    public GuardController(Hero hero, WorldNavigator worldNavigator)
    {
        _hero = hero;
        _worldNavigator = worldNavigator;
    }

    public bool IsGuard
    {
        get { return _isGuard; }
        set { _isGuard = value; }
    }

    public MapObject GuardedObject
    {
        get { return _guardedObject; }
        set { _guardedObject = value; }
    }
}
