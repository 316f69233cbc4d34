/*
 * Drives a player cowboy in the world. Right clicks in explore mode send every selected unit
 * toward the clicked ground point, and a quick second click near the first makes walking units run
 * instead of getting a new target. While a squad member moves in explore mode, it scans for
 * zombies it can see and switches the world to battle mode on a sighting. Left clicks pick the
 * active unit, open a body's inventory or start dialogs, and the team and guard methods move the
 * view between the controller's Cowboys, Npcs and Guards lists. Riding goes through the
 * Rider3rdPerson component: tryUseHorse asks it to mount or dismount, and the four listeners
 * registered in Start switch the animator layer, rigidbody mass, unit marks and _mountedHorse as
 * each phase starts or ends.
 */
using System;
using core.common.team;
using core.rpg.attribute;
using MalbersAnimations.HAP;
using Pathfinding;
using UnityEngine;

public class CowboyUnitView : UnitView
{
    private UnityEngine.GameObject _rootBodyModel;
    /// <summary>
    /// Non-null from mounting until the end of dismounting; tryUseHorse, LazyUpdate and Update read
    /// it to tell a riding unit from one on foot.
    /// </summary>
    private HorseView _mountedHorse;
    private Rider3rdPerson _rider;
    private Rigidbody _rigidbody;
    /// <summary>
    /// Index of the animator layer named Mount; its weight is 1 while riding and 0 on foot.
    /// </summary>
    private int _mountLayerIndex;
    
    protected override void Start()
    {
        base.Start();
        _rider = GetComponent<Rider3rdPerson>();
        _rigidbody = GetComponent<Rigidbody>();
        // The rider component raises these at the start and end of mounting and dismounting; the
        // handlers below keep the horse, the marks and the physics in step with those phases.
        _rider.OnEndDismounting.AddListener(onDismountingEnd);
        _rider.OnStartMounting.AddListener(onMountingStart);
        _rider.OnStartDismounting.AddListener(onDismountingStart);
        _rider.OnEndMounting.AddListener(onMountingEnd);
        _mountLayerIndex = Animator.GetLayerIndex("Mount");
    }

    /// <summary>
    /// Point and time of the last right click on low ground; it is reset to (-1,-1,-1) after a run
    /// click, so a third click starts a new pair.
    /// </summary>
    private Vector3 _lastRMBClick = new Vector3(-1, -1, -1);
    private DateTime _lastRMBClickTime = DateTime.Now;

    protected override void Update()
    {
        base.Update();
        // Dead heroes skip click handling and zombie checks; base.Update has already run the
        // animation logic.
        if (_hero.dead)
        {
            return;
        }
        if (_mapIcon != null)
        {
            _mapIcon.transform.position = new Vector3(transform.position.x, transform.position.y + WorldNavigator.MAP_ICON_LAYER_HEIGHT, transform.position.z);
        }

        // Only the active unit reacts, so one right click is handled once for the whole selection.
        if (_isActive && Input.GetMouseButtonDown(1) && _worldNavigator.GameMode == GameMode.EXPLORE && !_worldNavigator.IsInterfaceMode)
        {
            Vector3 mousePoint = Input.mousePosition;
            Ray ray = _worldSceneObjectsAccessor.MainCamera.ScreenPointToRay(mousePoint);
            RaycastHit hit;
            bool runClick = false;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.point.y <= 1) // make sure the click has not passed on mountain 
                {
                    // A second hit within 2 units of the last one and under 900 ms after it counts
                    // as a run click. For example, clicks at (10,0,10) and then (11,0,10) 400 ms
                    // apart make units run, but 1000 ms apart they give a new target.
                    if (Vector3.Distance(_lastRMBClick, hit.point) < 2)
                    {
                        if ((DateTime.Now - _lastRMBClickTime).TotalMilliseconds < 900)
                        {
                            runClick = true;
                            _lastRMBClick = new Vector3(-1, -1, -1);
                        }

                    }
                    // A plain click becomes the first half of a possible double click.
                    if (!runClick)
                    {
                        _lastRMBClick = hit.point;
                        
                        _lastRMBClickTime = DateTime.Now;
                    }
                    
                    // Stop distance handed to the selected units in turn: 0.6 for the first, plus
                    // one after each walker that accepted its move (0.6, 1.6, 2.6), so a group
                    // does not crowd one point.
                    float distanceToTarget = 0.6f;
                    foreach (UnitView unitView in this._unitController.SelectedUnits)
                    {
                        ((AIPath)unitView.Agent).endReachedDistance = distanceToTarget;
                        // Every selected unit must be a CowboyUnitView, or this cast throws.
                        CowboyUnitView cowboyUnit = (CowboyUnitView)unitView; 
                        // A ridden horse, with Mount set at the end of mounting, is sent to the
                        // point at walk pace on every click.
                        if (cowboyUnit.getMountedHorseView() != null && cowboyUnit.getMountedHorseView().Mount)
                        {
                            cowboyUnit.getMountedHorseView().MoveToTarget(hit.point, false);
                        }
                        else
                        {
                            // On a plain click the unit gets the point as a walk target, since
                            // runClick is false here. MoveToTarget returns false when morale is 0
                            // or below or the point is within 1 unit, and such units do not widen
                            // the spacing.
                            if (!runClick)
                            {
                                if (unitView.MoveToTarget(hit.point, runClick))
                                {
                                    distanceToTarget++;
                                }

                            }
                            else
                            {
                                // A run click keeps the path from the first click and only raises
                                // the speed to 6, which UnitView.Update turns into the run
                                // animation.
                                unitView.BaseSpeed = 6;
                            }
                            ((AIPath)Agent).endReachedDistance = _standartStopDistance;
                        }

                    }
                }

            }

        }

        // Zombie detection runs for squad members in explore mode, and only while they walk, run
        // or ride a moving horse.
        if (_worldNavigator.GameMode == GameMode.EXPLORE && !_hero.IsNpc)
        {
            if (isMovementAnimPlaying() || (_mountedHorse != null && _mountedHorse.IsMoving))
            {
                // checkForZombie scans only on every 60th call, so a sighting can lag by up to 60
                // frames of movement.
                if (checkForZombie(18, false))
                {
                    if (_worldNavigator.IsMapMode)
                    {
                        _worldNavigator.WorldSceneObjectsAccessor.Canvas.mapModeOff();
                    }
                    // Battle mode starts at this unit's position. An inactive spotter hands over
                    // through chooseNextUnit, and an active one pulls the camera to itself.
                    _worldNavigator.switchBattleMode(transform.position);
                    if (!IsActive)
                    {
                        _unitController.chooseNextUnit(this);
                    }
                    else
                    {
                        _worldSceneObjectsAccessor.CameraContainer.transform.position = transform.position;
                    }
                    ActiveUnitMark.gameObject.SetActive(true);
                    SetUnitMarkAlpha(1);
                }

            }

        }
    }

    protected override void LazyUpdate()
    {
        // Read before base.LazyUpdate resets the counter, so the body below runs only when the
        // counter was 30, which is once every 31 frames.
        bool skipUpdate = _lazyUpdateCounter < 30;
        base.LazyUpdate();
        if (skipUpdate)
        {
            return;
        }
        // Only squad members lose satiety; NPCs and guards are skipped.
        if (!_hero.IsNpc && !_hero.GuardController.IsGuard)
        {
            _hero.SatiencyController.checkSatiencyReduce();
            // The StarvedToDeath flag makes this run once: a unit at 0 HP is marked and, if it is
            // riding, dismounted.
            if (_hero.getAttributeInt(RPGAttribute.CURRENT_HP) <= 0 &&
                !_hero.SatiencyController.StarvedToDeath)
            {
                _hero.SatiencyController.StarvedToDeath = true;
                if (_mountedHorse != null)
                {
                    dismountHorse();
                }
            }
        }

    }

    private bool checkForZombie(int checkDistance, bool forceCheck)
    {
        // Counts every call; the count is cleared only when a scan runs.
        _zombiesFramesCounter++;
        if (forceCheck || _zombiesFramesCounter >= 60)
        {
            _zombiesFramesCounter = 0;
            foreach (UnitView unit in _unitController.Zombies)
            {
                Vector3 zombieWorldPosition = unit.transform.position;
                Vector3 targetWorldPosition =
                    new Vector3(zombieWorldPosition.x, zombieWorldPosition.y + 2, zombieWorldPosition.z);
                Vector3 startWorldPosition = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
                // Example: checkDistance 18 with perception 100 and stealth 10 gives 18 - (int)(2
                // + 2) = 14. With perception 0 and stealth 0 it stays 18, or 16 for a ranger. The
                // floor of 14 stops it going lower.
                int radius = checkDistance - (int) (_hero.getModifiedAttribute(RPGAttribute.PERCEPTION) / 50.0 +
                                                    _hero.getModifiedAttribute(RPGAttribute.STEALTH) / 5.0);
                if (_hero.type == UnitType.RANGER)
                {
                    radius -= 2; 
                }

                radius = Mathf.Max(14, radius);
                // The distance runs from the unit's feet to a point 2 above the zombie. Line of
                // sight runs between points 2 above both, and anything on the obstacles layer in
                // between hides the zombie. The first visible zombie ends the scan.
                if (Vector3.Distance(transform.position, targetWorldPosition) < radius &&
                    !Physics.Linecast(startWorldPosition, targetWorldPosition, 1 << LayerMask.NameToLayer(LayerType.getLayerNameByType(LayerType.OBSTACLES_LAYER_TYPE))))
                {
                    return true;
                }

            }

        }

        return false;

    }

    /// <summary>
    /// Near (under 4 units) a body opens its inventory and an NPC or guard opens a dialog; farther
    /// away the active unit walks over with stop distance 1. Clicking a squad member toggles it as
    /// the only selection and active unit; one that joined, clicked while it is active, is asked
    /// whether it leaves.
    /// </summary>
    public override void OnMouseDown()
    {
        // The active unit, not this one, is the one that must be near or walks over; null when no
        // unit is active.
        UnitView unitView = _unitController.ActiveUnit;
        if (this._hero.dead)
        {
            if (this._worldNavigator.IsInterfaceMode || unitView == null)
                return;
            // Opens this body's inventory, not the active unit's.
            if (Vector3.Distance(unitView.transform.position, this.transform.position) < 4.0)
            {
                this._hero.InventoryController.InventoryUIController.DisplayInventory(false);
                return;
            }
            // Outside battle the active unit runs to this one, because UnitView.MoveToTarget
            // defaults to running, and stops 1 unit away. The info text shows in either mode.
            if (!this._worldNavigator.isBattleMode())
            {
                unitView.MoveToTarget(this.transform.position);
                ((AIPath) unitView.Agent).endReachedDistance = 1f;
            }

            this._worldSceneObjectsAccessor.Canvas.showInfoText("Character is too far from you. Come closer.", 3f);
        }
        else if (this._hero.IsNpc || (this._hero.WasAddedToSquad && unitView == this))
        {
            if (unitView != null && Vector3.Distance(this.transform.position, unitView.transform.position) < 4.0)
            {
                // NPCs that were in the squad before are offered to rejoin, and those in it to leave;
                // the rest only show their story.
                if (this._hero.WasAddedToSquad)
                {
                    string heroWorldStory = _hero.IsNpc ? "Would you mind a " + _hero.heroTypeName + " (level " + _hero.level + ") will join your team?"
                        : "Do you want " + _hero.heroTypeName + " to leave your team?";
                    this._worldNavigator.DialogsNavigator.JoinLeaveSquadDialog(_hero.Name, heroWorldStory, this);
                    return;
                }
                this._worldNavigator.DialogsNavigator.showStoryDialog(_hero.Name, _hero.Story, this); // show story  
                return;
            }
            if (unitView != null && !this._worldNavigator.isBattleMode())
            {
                unitView.MoveToTarget(this.transform.position);
                ((AIPath) unitView.Agent).endReachedDistance = 1f;
            }

            this._worldSceneObjectsAccessor.Canvas.showInfoText("Character is too far from you. Come closer.", 3f);
        }
        else if (this._hero.GuardController.IsGuard)
        {
            if (unitView != null && Vector3.Distance(this.transform.position, unitView.transform.position) < 4.0)
            {
                this._worldNavigator.DialogsNavigator.ShowGuardDialog("Add to team", "Do you want " + this._hero.heroTypeName + " leave camp and join to your team?", this);
                return;
            }
            if (unitView != null && !this._worldNavigator.isBattleMode())
            {
                unitView.MoveToTarget(this.transform.position);
                ((AIPath) unitView.Agent).endReachedDistance = 1f;
            }

            this._worldSceneObjectsAccessor.Canvas.showInfoText("Character is too far from you. Come closer.", 3f);
        }
        else
        {
            // For an ordinary squad member the selection is cut to this unit before the toggle, so
            // after toggling off nothing stays selected and there is no active unit.
            this._unitController.ClearSelectedUnits();
            ((AIPath) this.Agent).endReachedDistance = _standartStopDistance;
            this._unitController.AddSelectedUnit(this);
            if (this._unitController.ActiveUnit != null && this._isActive)
            {
                this._unitController.DeSelectedUnit(this);
                this._unitController.ActiveUnit = null;
                this._isActive = false;
            }
            else
            {
                // The previous active unit is switched off first, so only one view holds IsActive.
                if (this._unitController.ActiveUnit != null)
                    this._unitController.ActiveUnit.IsActive = false;
                this._unitController.ActiveUnit = this;
                this._isActive = true;
            }
        }
    }

    public override void JoinToTeam()
    {
        _hero.IsNpc = false;
        _hero.WasAddedToSquad = true;
        // Moves the view from the NPC list to the squad. WasAddedToSquad stays true from here on,
        // which lets OnMouseDown offer leaving now and rejoining after LeaveTeam.
        _unitController.Npcs.Remove(this);
        _unitController.Cowboys.Add(this);
        // Its unit button, which LeaveTeam destroys.
        _worldSceneObjectsAccessor.Canvas.createUnitUiButton(this, _unitController);
        _worldNavigator.DialogsNavigator.showInfoDialog(_hero.Name, "You added " + _hero.heroTypeName + " to your team!");
    }
    
    public override void LeaveTeam()
    {
        // Reverses JoinToTeam but keeps WasAddedToSquad, and also drops the unit from the
        // selection and sets the controller's active unit to null.
        _hero.IsNpc = true;
        _unitController.Cowboys.Remove(this);
        _unitController.SelectedUnits.Remove(this);
        _unitController.Npcs.Add(this);
        // _uiUnitIcon is the button JoinToTeam created, so it must be set here.
        Destroy(_uiUnitIcon.gameObject);
        ActiveUnitMark.gameObject.SetActive(false);
        _isActive = false;
        _unitController.ActiveUnit = null;
        _worldNavigator.DialogsNavigator.showInfoDialog(_hero.Name, "You removed " + _hero.heroTypeName + " from your team!");
    }

    public override void goGuard()
    {
        Destroy(_uiUnitIcon.gameObject);
        _unitController.Cowboys.Remove(this);
        _unitController.SelectedUnits.Remove(this);
        // GuardedObject must already be set on the hero's GuardController, or this line throws a
        // NullReferenceException.
        _hero.GuardController.GuardedObject.Guards.Add(this);
        _hero.GuardController.IsGuard = true;                  
        _unitController.Guards.Add(this);                          
        ActiveUnitMark.gameObject.SetActive(false);
        _isActive = false;
        _unitController.ActiveUnit = null;
        _worldNavigator.DialogsNavigator.showInfoDialog("Guard the camp", _hero.heroTypeName + " left the team and guarding this camp against zombie attacks");
    }
    
    public override void leaveGuardMode()
    {
        _hero.GuardController.IsGuard = false;
        _unitController.Guards.Remove(this);
        // The unit is removed from the guarded object's list before GuardedObject is cleared,
        // since afterwards the object can no longer be reached.
        _hero.GuardController.GuardedObject.Guards.Remove(this);
        _hero.GuardController.GuardedObject = null;
        _unitController.Cowboys.Add(this);
        _worldNavigator.DialogsNavigator.showInfoDialog("Join to team", _hero.heroTypeName + " stopped guarding the camp and join to your team again");
    }
    
    public void tryUseHorse()
    {
        // Only the active unit outside battle can mount or dismount. With a horse it dismounts;
        // otherwise it takes the first listed horse within 2.5 units that is tamed and not already
        // ridden, provided the rider can mount.
        if (this._isActive && !this._worldNavigator.isBattleMode())
        {
            if (_mountedHorse != null)
            {
                dismountHorse();
            }
            else
            {
                bool canMountToHorse = false;
                foreach (HorseView horseView in _unitController.Horses)
                {
                    if (Vector3.Distance(this.transform.position, horseView.transform.position) <= 2.5 && horseView.Tamed && this._rider.CanMount && !horseView.Mount)
                    {
                        canMountToHorse = true;
                        if (_mountedHorse != null)
                        {
                            _mountedHorse.LastHolder = null;
                        }
                        mountHorse(horseView);
                        break;
                    }

                }
                if (!canMountToHorse)
                {
                    _worldSceneObjectsAccessor.Canvas.showInfoText("You have to be close to the mounted horse to ride it", 3f);
                }
            }
        }
    }

    public void mountHorse(HorseView horse)
    {
        // The rider component decides which horse is mounted, and _mountedHorse is read back from
        // its Montura.
        _rider.MountAnimal();
        _mountedHorse = _rider.Montura.GetComponent<HorseView>();
    }

    public void dismountHorse()
    {
        _rider.DismountAnimal();
    }
    
    public HorseView getMountedHorseView()
    {
        return _mountedHorse;
    }

    /// <summary>
    /// _mountedHorse must already be set by mountHorse, because its mark is switched on before the
    /// field is reassigned. Mass drops from 70 to 1, and the horse's LastHolder becomes this unit.
    /// </summary>
    public void onMountingStart()
    {
        HorseView horse = _rider.Montura.Animal.GetComponent<HorseView>();
        Animator.SetLayerWeight(_mountLayerIndex, 1);
        _rigidbody.mass = 1;
        ActiveUnitMark.gameObject.SetActive(false);
        _mountedHorse.ActiveUnitMark.gameObject.SetActive(true);
        _mountedHorse = horse;
        _mountedHorse.LastHolder = this;
    }

    public void onMountingEnd()
    {
        // Mount is set only once mounting ends; from then on tryUseHorse and the right-click
        // handler treat the horse as ridden.
        _mountedHorse.Mount = true;
        _rigidbody.isKinematic = false;
    }

    public void onDismountingStart()
    {
        // Clearing Mount when dismounting starts frees the horse for other riders and sends right
        // clicks back to the unit.
        _mountedHorse.Stop();
        _mountedHorse.Mount = false;
        _mountedHorse.ActiveUnitMark.gameObject.SetActive(false);
    }
    
    public void onDismountingEnd()
    {
        Animator.SetLayerWeight(_mountLayerIndex, 0);
        ActiveUnitMark.gameObject.SetActive(true);
        // Back to the on-foot mass of 70; clearing _mountedHorse lets the next tryUseHorse mount
        // again.
        _rigidbody.mass = 70;
        _mountedHorse = null;
    }
}
