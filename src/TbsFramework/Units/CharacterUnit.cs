/*
 * Drives a character unit on the grid. On Initialize it picks random localized name and nickname
 * keys, snapshots its defence factor and, when interactable, marks the cells it can see and
 * registers a UI avatar. Marking states are shown by tinting the emission of a ring renderer
 * through one MaterialPropertyBlock, so Initialize has to run before any Mark call. Each
 * bottom-panel action pairs a Can… check, which returns availability plus a localized message,
 * with a method that performs it, records its cost in _currentActionCost and switches the CellGrid
 * to the matching grid state. Movement refreshes line of sight after every step, and attacks and
 * reloads run camera moves whose callbacks fire animator triggers.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using GarlaNo;
using TbsFramework.Cells;
using TbsFramework.Grid;
using TbsFramework.Grid.GridStates;

namespace TbsFramework.Units
{
    // A global type of this name would win the lookup over 'using GarlaNo'.
    using Weapon = GarlaNo.Weapon;

    public class CharacterUnit : Unit
    {
        [HeaderAttribute("Visual part")]
        [SerializeField] public Sprite avatar;
        /// <summary>
        /// Prefab spawned at the unit's position each time Heal runs.
        /// </summary>
        [SerializeField] private GameObject _healParticles;
        [HeaderAttribute("Sprite active unit")]
        [SerializeField] private Renderer _unitCircleRenderer;
        /// <summary>
        /// Camera anchor that ReloadWeapon flies the camera to before the reload trigger fires.
        /// </summary>
        [SerializeField] private Transform _reloadCameraPosition;
        /// <summary>
        /// Reused for every ring colour change; it is created in Initialize, which therefore has to
        /// run before any marking call.
        /// </summary>
        private MaterialPropertyBlock _propertyBlock;
        [HideInInspector]
        public UnitUIAvatar unitUIAvatar;

        [HideInInspector]
        public bool IsSelected = false;
        [HideInInspector]
        public bool HigherDefence => DefenceFactor > _defenceFactorCopy;
        /// <summary>
        /// Cells this unit last marked visible, kept so the next recompute or destruction can
        /// unmark exactly them.
        /// </summary>
        private List<Cell> _visibleCells = new List<Cell>();
        /// <summary>
        /// Neighbouring cells marked by Highlight for non-interactable units; it is rebuilt on each
        /// highlight and emptied on Dehighlight.
        /// </summary>
        private Dictionary<Pair, Cell> _interactableCells = new Dictionary<Pair, Cell>();
        /// <summary>
        /// Defence factor captured once in Initialize; SetDefending(false) restores it and
        /// HigherDefence compares against it.
        /// </summary>
        private int _defenceFactorCopy;

        public override void Initialize(CellGrid cellGrid)
        {
            base.Initialize(cellGrid);

            //setting character name
            if (_isWoman)
            {
                // Female and male units draw their name and nickname keys from separate pools.
                CharacterNameKey = CharacterNames.GetRandomFemaleNameKey();
                CharacterTypeKey = CharacterNames.GetRandomFemaleNicknameKey();
            }
            else
            {
                CharacterNameKey = CharacterNames.GetRandomMaleNameKey();
                CharacterTypeKey = CharacterNames.GetRandomMaleNicknameKey();
            }
            
            UpdateNameAndType();
   
            // Must exist before the SetUnitCircleColor call just below.
            _propertyBlock = new MaterialPropertyBlock();
            // Snapshot taken once, so later doubling by SetDefending never changes it.
            _defenceFactorCopy = DefenceFactor;
            // Zero-alpha black leaves the ring unlit until a Mark method recolours it.
            SetUnitCircleColor(new Color(0, 0, 0, 0));

            // Only interactable units reveal the cells around them and get an avatar in the UI.
            if (IsInteractable)
            {
                MarkVisibleCells(Cell, _cellGrid.CellsDictionary);
                UiController.AddUnitAvatar(this);
            }
        }

        public override void OnUnitDeselected()
        {
            base.OnUnitDeselected();
            UiController.SelectedUnit = null;
        }

        public override void MarkAsFriendly()
        {
            SetUnitCircleColor(Color.yellow);
        }

        public override void MarkAsReachableEnemy(Vector3 fromPosition)
        {
            SetUnitCircleColor(Color.red);
        }

        public override void MarkAsSelected()
        {
            SetUnitCircleColor(new Color(0f, 0.5f, 0f));
        }

        public override void UnMark()
        {
            SetUnitCircleColor(new Color(0, 0, 0, 0));
        }

        public override void MarkAsAttacking()
        {
            UiController.RefreshUI();
        }

        public override void MarkAsDefending()
        {
            UiController.RefreshUI();
        }

        public override void MarkAsDestroyed()
        {
            UiController.RefreshUI();
            UiController.DeleteUnitAvatar(this);
            // Clearing Cell tells OnMoveFinished not to reselect a unit that has been destroyed.
            Cell = null;
        }

        public override void MarkAsFinished()
        {
            SetUnitCircleColor(Color.blue);
        }

        public override void OnTurnStart()
        {
            base.OnTurnStart();
            // Defending lasts until the unit's next turn; this restores the snapshot
            // DefenceFactor.
            SetDefending(false);
        }

        public override void Move(Cell destinationCell, List<Cell> path, Dictionary<Pair, Cell> cells = null, float speed = 1f)
        {
            base.Move(destinationCell, path, cells, speed);
            UiController.RefreshUI();
        }

        protected override void OnMoveFinished()
        {
            base.OnMoveFinished();
            // Skipped when MarkAsDestroyed cleared Cell during the move.
            if (Cell != null)
            {
                _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, this);
            }
        }

        /// <summary>
        /// Rebuilds this unit's visible set from the given cell: earlier marks are removed first,
        /// so cells left behind lose visibility, then every cell that passes the distance and
        /// sight-ray tests is stored and marked visible.
        /// </summary>
        public void MarkVisibleCells(Cell cell, Dictionary<Pair, Cell> cells)
        {
            UnmarkVisibleCells();

            int column = (int) cell.OffsetCoord.x;
            int row = (int) cell.OffsetCoord.y;
            // Scans the square of offset coordinates within ViewRange; with ViewRange 2 that is 5
            // × 5 = 25 keys, and keys missing from the dictionary leave otherCell null and are
            // skipped.
            for (int q = column - ViewRange; q <= column + ViewRange; q++)
            {
                for (int r = row - ViewRange; r <= row + ViewRange; r++)
                {
                    cells.TryGetValue(new Pair(q, r), out Cell otherCell);
                    // Corners of the square can lie farther than ViewRange in grid distance, so
                    // GetDistance trims them.
                    if (otherCell != null && cell.GetDistance(otherCell) <= ViewRange)
                    {
                        // The sight ray joins points 1.5 units above each cell's position and is
                        // capped at the distance between them, so only ViewMask colliders lying
                        // between the two cells block sight.
                        Vector3 thisCellPosition = cell.transform.position + Vector3.up * 1.5f;
                        Vector3 directionToOtherCell = otherCell.transform.position + Vector3.up * 1.5f - thisCellPosition;
                        if (!Physics.Raycast(thisCellPosition, directionToOtherCell,
                            directionToOtherCell.magnitude, ViewMask))
                        {
                            _visibleCells.Add(otherCell);
                            otherCell.MarkAsVisible();
                        }
                    }
                }
            }
        }

        private void UnmarkVisibleCells()
        {         
            for (int i = 0; i < _visibleCells.Count; i++)
            {
                _visibleCells[i].UnmarkAsVisible();
            }

            _visibleCells.Clear();
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
            UnmarkVisibleCells();
        }

        /// <summary>
        /// Collects the cells within grid distance 1 of this unit's cell, including the cell itself
        /// at distance 0, and hands them to TbsSquare for marking.
        /// </summary>
        private void MarkInteractableCells(Dictionary<Pair, Cell> cells)
        {
            int column = (int) Cell.OffsetCoord.x;
            int row = (int) Cell.OffsetCoord.y;
            _interactableCells = new Dictionary<Pair, Cell>();
            for (int q = column - 1; q <= column + 1; q++)
            {
                for (int r = row - 1; r <= row + 1; r++)
                {
                    cells.TryGetValue(new Pair(q, r), out Cell otherCell);
                    if (otherCell != null && Cell.GetDistance(otherCell) <= 1)
                    {
                        _interactableCells.Add(otherCell.Key, otherCell);

                    }
                }
            }
            TbsSquare.MarkInteractableCells(_interactableCells);
        }

        private void UnmarkInteractableCells()
        {
            // Unmarks every collected cell, then empties the set so a repeated Dehighlight does
            // nothing.
            foreach (KeyValuePair<Pair, Cell> item in _interactableCells)
            {
                item.Value.UnMark();
            }

            _interactableCells.Clear();
        }

        /// <summary>
        /// Checks run in a fixed order: the weapon uses ammo, the magazine is not full, spare ammo
        /// is left, and enough action points remain. Only the first failing reason becomes the
        /// message; when none fails, the click-to-reload text is returned.
        /// </summary>
        public UiActionMessage CanReload()
        {
            bool actionAccess = true;
            string message = LocalizationManager.GetTextForKey("BottomPanel_ClickToReload");
         
            if (!Weapon.Stats.IsUsingAmmo)
            {
                actionAccess = false;
                message = LocalizationManager.GetTextForKey("BottomPanel_WeaponIsNotUsingAmmo");
            }
            else
            {
                if (Weapon.AmmoInMagazine == Weapon.Stats.MaxAmmoInMagazine)
                {
                    actionAccess = false;
                    message = LocalizationManager.GetTextForKey("BottomPanel_WeaponIsAlreadyReloaded"); 
                }
                else
                {
                    if (AmmoInInventory == 0)
                    {
                        actionAccess = false;
                        message = LocalizationManager.GetTextForKey("BottomPanel_NoMoreAmmoInInventory");
                    }
                    else
                    {
                        if (ActionPoints < Weapon.Stats.ReloadCost)
                        {
                            actionAccess = false;
                            // This message appends the required cost after a colon.
                            message = $"{LocalizationManager.GetTextForKey("BottomPanel_YouNeedActionPointsToReload")}: {Weapon.Stats.ReloadCost}";
                        }
                    }
                }
            }

            return new UiActionMessage(actionAccess, message);
        }

        public void ReloadWeapon()
        {
            // Loads only what the inventory can cover: magazine 30, loaded 12 and spare 10 give
            // needed 18 and added 10, leaving 22 in the magazine and 0 in the inventory.
            int neededAmmoToAdd = Weapon.Stats.MaxAmmoInMagazine - Weapon.AmmoInMagazine;
            int actuallyAdded = Mathf.Min(AmmoInInventory, neededAmmoToAdd);
            Weapon.AmmoInMagazine += actuallyAdded;
            AmmoInInventory -= actuallyAdded;
            Vector3 worldPosition = transform.position + Vector3.up * 1.5f;
            // ActionPending holds the grid while the camera flies and the animation plays;
            // OnReloaded switches it back.
            _cellGrid.CellGridState = new CellGridStateActionPending(_cellGrid);

            // The Reload trigger is set only from the camera move's completion callback.
            FlyCamera.Instance.StartReloadMove(_reloadCameraPosition.position, worldPosition, 
                delegate
                {
                    _animator.SetTrigger("Reload");
                });
            
            // Records the reload cost as the cost of the current action.
            _currentActionCost = Weapon.Stats.ReloadCost;
        }

        /// <summary>
        /// Leaves the ActionPending state set by ReloadWeapon by reselecting this unit.
        /// </summary>
        public void OnReloaded()
        {
            _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, this);
        }

        public void PlayReloadSound()
        {
            Weapon.PlayReloadSound();
        }

        public UiActionMessage CanChangeWeapon()
        {
            bool actionAccess = true;
            string message = LocalizationManager.GetTextForKey("BottomPanel_ClickToChangeWeapon");

            // Only an empty inventory blocks the change; action points are not checked.
            if (WeaponsInInventory.Count == 0)
            {
                actionAccess = false;
                message = LocalizationManager.GetTextForKey("BottomPanel_YouDontHaveAnyWeapon");
            }

            return new UiActionMessage(actionAccess, message);
        }

        /// <summary>
        /// With showPanel the player picks a weapon from a panel; otherwise the first inventory
        /// weapon is equipped at once. An empty inventory returns before either path.
        /// </summary>
        public void ChangeWeapon(bool showPanel = false)
        {
            if (WeaponsInInventory.Count == 0)
                return;

            if (showPanel)
            {
                UiController.ChooseWeaponController.ShowPanel(WeaponsInInventory);
            }
            else
            {
                ChangeWeapon(WeaponsInInventory.FirstOrDefault());
            }
        }

        public void ChangeWeapon(Weapon weapon)
        {
            SetActualWeapon(weapon);
            UiController.RefreshUI();
            // Reselecting the unit puts the grid back into UnitSelected after the swap.
            _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, this);
        }

        public UiActionMessage CanHeal()
        {
            bool actionAccess = true;
            string message = LocalizationManager.GetTextForKey("BottomPanel_ClickToHeal");

            // Bandages are checked before action points.
            if (Bandages == 0)
            {
                actionAccess = false;
                message = LocalizationManager.GetTextForKey("BottomPanel_NoBandages");
            }
            else
            {
                if (ActionPoints < BandageUseCost)
                {
                    actionAccess = false;
                    message = LocalizationManager.GetTextForKey("BottomPanel_YouNeedActionPointsToHeal");
                    // The localized text is a format string, and its placeholder receives
                    // BandageUseCost.
                    message = string.Format(message, BandageUseCost);
                }
            }

            return new UiActionMessage(actionAccess, message);
        }

        public bool CanBeHealed()
        {
            // Only exactly full health blocks healing.
            if (HitPoints == TotalHitPoints)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Heals the unit it is called on without spending bandages or action points; the
        /// Heal(Unit) overload pays for them.
        /// </summary>
        public void Heal()
        {
            // Capped at the maximum: HitPoints 7, BandageHeal 5 and TotalHitPoints 10 give 10.
            HitPoints = Mathf.Min(HitPoints + BandageHeal, TotalHitPoints);
            Instantiate(_healParticles, transform.position, Quaternion.identity);
            UiController.FloatingUnitStats.Activate(this);
        }

        /// <summary>
        /// The calling unit pays one bandage and BandageUseCost, while the target, which must be a
        /// CharacterUnit, gains the hit points.
        /// </summary>
        public void Heal(Unit otherUnit)
        {
            (otherUnit as CharacterUnit).Heal();
            Bandages--;
            _currentActionCost = BandageUseCost;
            // The grid is reset to UnitSelected before ActionPerformed, so ActionPerformed can
            // replace it with WaitingForInput when no action points remain.
            _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, this);
            ActionPerformed();
         }

        public UiActionMessage CanSetDefend()
        {
            bool actionAccess = true;
            string message = LocalizationManager.GetTextForKey("BottomPanel_ClickToSetDefence");

            // Setting defence needs only one point, but SetDefending(true) then spends every
            // remaining point.
            if (ActionPoints == 0)
            {
                actionAccess = false;
                message = LocalizationManager.GetTextForKey("BottomPanel_YouNeed1ActionPointToSetDefence");
            }

            return new UiActionMessage(actionAccess, message);
        }

        /// <summary>
        /// true doubles DefenceFactor (4 becomes 8) and sets the action cost to all remaining
        /// points; false restores the factor captured in Initialize.
        /// </summary>
        public void SetDefending(bool value)
        {
            if (value)
            {
                DefenceFactor *= 2;
                _currentActionCost = ActionPoints;
                ActionPerformed();
            }
            else
            {
                DefenceFactor = _defenceFactorCopy;                   
            }
        }

        /// <summary>
        /// After the base bookkeeping, a unit with zero action points left hands the grid back to
        /// WaitingForInput; the UI is refreshed either way.
        /// </summary>
        protected override void ActionPerformed()
        {
            base.ActionPerformed();
            if (ActionPoints == 0)
            {
                _cellGrid.CellGridState = new CellGridStateWaitingForInput(_cellGrid);                 
            }

            UiController.RefreshUI();
        }

        /// <summary>
        /// Maps the equipped weapon's type to an animator trigger. A type without a case sets no
        /// trigger, and Melee also spawns the weapon's attack effect at the hand.
        /// </summary>
        protected override void PlayAttackAnimation(bool skipTakingOut = false, bool freezeAfterShot = false)
        {
            base.PlayAttackAnimation();
            switch (Weapon.Stats.Type)
            {
                case WeaponType.Rifle:
                    _animator.SetTrigger("RifleShot");
                    break;
                case WeaponType.Shotgun:
                    _animator.SetTrigger("ShotgunShot");
                    break;
                case WeaponType.Throwable:
                    _animator.SetTrigger("KnifeThrow_Strong");
                    break;
                case WeaponType.OneHand:
                    _animator.SetTrigger("OneHandShot");
                    break;
                case WeaponType.Stab:
                    _animator.SetTrigger("KnifeStab_Side");
                    break;
                case WeaponType.Melee:
                    _animator.SetTrigger("Melee");
                    Weapon.SpawnAttackEffectPrefab(weaponPlaceInHand);
                    break;
            }
        }

        protected override void PlayGetHitAnimation()
        {
            _animator.SetTrigger("GetHitUp");
        }

        protected override void PlayDeathAnimation()
        {
            _animator.SetTrigger("DeathNormal");
        }

        protected override void MovementAnimation(List<Cell> path, System.Action onComplete = null, Dictionary<Pair, Cell> cells = null, float speed = 1f)
        {
            // The UI is hidden for the walk and shown again by the completion callback appended
            // below.
            FlyCamera.DoHideUI();

            onComplete += FlyCamera.DoShowUI;

            base.MovementAnimation(path, onComplete, cells, speed);
            
        }

        /// <summary>
        /// Walks the path one cell at a time and recomputes visible cells after each arrival, so
        /// revealed cells follow the unit; onComplete runs after the last step, or at once for an
        /// empty path.
        /// </summary>
        protected override IEnumerator MoveThroughCells(List<Cell> path, System.Action onComplete, Dictionary<Pair, Cell> cells = null, float speed = 1f)
        {
            foreach (Cell cell in path)
            {
                yield return LookAndMoveTowards(cell.transform.position, speed);
                MarkVisibleCells(cell, cells);
            }

            onComplete();
        }

        /// <summary>
        /// Base highlighting receives null. The cells argument is only used to mark neighbouring
        /// cells of non-interactable units, so those callers have to supply it.
        /// </summary>
        public override void Highlight(Dictionary<Pair, Cell> cells = null)
        {
            base.Highlight(null);
            UiController.FloatingUnitStats.Activate(this);

            if (IsInteractable == false)
            {
                MarkInteractableCells(cells);
            }
        }

        public override void Dehighlight()
        {
            base.Dehighlight();
            if (IsInteractable == false)
            {
                UnmarkInteractableCells();
            }
        }

        /// <summary>
        /// Reads the renderer's current overrides into the shared block before setting
        /// EmissionColor, so other per-renderer overrides are written back unchanged.
        /// </summary>
        private void SetUnitCircleColor(Color color)
        {
            _unitCircleRenderer.GetPropertyBlock(_propertyBlock);
            _propertyBlock.SetColor("EmissionColor", color);
            _unitCircleRenderer.SetPropertyBlock(_propertyBlock);
        }

        /// <summary>
        /// Shows or hides the ring without changing its colour.
        /// </summary>
        public void SetUnitCircleActive(bool condition)
        {
            _unitCircleRenderer.enabled = condition;
        }

        protected override void StartAttackSequence(IAttackable objectToAttack)
        {
            attackingNow = true;
            // Turns toward the target in the horizontal plane only, keeping this unit's height so
            // it does not tilt.
            Vector3 lookAtPos = new Vector3(objectToAttack.transform.position.x, transform.position.y,
                objectToAttack.transform.position.z);
            transform.LookAt(lookAtPos);

            Vector3 enemyHitPoint = objectToAttack.transform.position + Vector3.up * 1.5f;
            Vector3 playerHitPoint = transform.position + Vector3.up * 1.5f;
            Vector3 directionToEnemy = enemyHitPoint - playerHitPoint;

            // Aim point one third of the way from 1.5 units above this unit toward the same height
            // on the target; a target 6 units away gives a point 2 units out.
            Vector3 aimMiddlePoint = directionToEnemy / 3 + playerHitPoint;
            // Attacks on a spawner skip the camera move and run AttackWithoutAttackMove instead.
            if (attackingSpawner)
            {
                StartCoroutine(AttackWithoutAttackMove());
            }
            else
            {
                // On completion this clears attackingNow, reselects the unit and shows the UI that
                // is hidden just before the camera move.
                System.Action onEndAction = delegate
                {
                    attackingNow = false;
                };

                onEndAction += delegate
                {
                    _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, this);
                    FlyCamera.DoShowUI();
                };

                FlyCamera.DoHideUI();
                
                Vector3 cameraAttackPoint = _attackCameraPosition.localPosition;
                Vector3 cameraAttackPoint2 = _attackCameraPosition2.localPosition;
                // If a sphere of radius 0.5 at the first camera point touches any collider, both
                // camera points are mirrored across the unit's local X axis so the camera moves to
                // the other side.
                if (Physics.OverlapSphere(transform.TransformPoint(cameraAttackPoint), 0.5f).Length > 0)
                {
                    cameraAttackPoint.x *= -1;
                    cameraAttackPoint2.x *= -1;
                }
                
                FlyCamera.Instance.StartAttackMove(transform.TransformPoint(cameraAttackPoint),
                                                transform.TransformPoint(cameraAttackPoint2),
                                                aimMiddlePoint, transform,
                                                delegate { PlayAttackAnimation(); },
                                                onEndAction);
            }
        }
    }
}
