/*
 * Base behaviour for a unit on a turn-based grid. It tracks the cell the unit stands on, its
 * action and hit points, weapons, loot and buffs, and raises events for clicks, selection,
 * highlighting, attacks, destruction and movement. Initialize must run before anything else,
 * because it creates the buff list, the state object and the property block, and it records the
 * starting hit and action points as totals. During a turn, moves and attacks store a pending cost
 * in _currentActionCost, and ActionPerformed spends it. GetAvailableDestinations builds the
 * movement graph and caches Dijkstra paths for FindPath. Attacks pass through StartAttackSequence
 * and Attack to AttackReachedTarget, which calls the target's DefendHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TbsFramework.Cells;
using TbsFramework.Grid;
using TbsFramework.Pathfinding.Algorithms;
using TbsFramework.Pathfinding.Algorithms.Heuristics;
using TbsFramework.Units.UnitStates;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using GarlaNo;
using TMPro;
using DG.Tweening;

namespace TbsFramework.Units
{
    // The global Weapon (an inventory item) would win the lookup over 'using GarlaNo'.
    using Weapon = GarlaNo.Weapon;

    [ExecuteInEditMode]
    public abstract class Unit : MonoBehaviour, IAttackable
    {
        //Unit stats
        [HideInInspector] public string CharacterNameKey = string.Empty;
        /// <summary>
        /// Filled from CharacterNameKey by UpdateNameAndType whenever the language changes.
        /// </summary>
        [HideInInspector] public string CharacterName = string.Empty;
        [HideInInspector] public string CharacterTypeKey = string.Empty;
        [HideInInspector] public string CharacterType = string.Empty;
        /// <summary>
        /// Particle emission rates that PlayBloodEffect uses for a survived hit and for a killing
        /// hit.
        /// </summary>
        [SerializeField] private float injuryBloodEmissionRate = 70f;
        [SerializeField] private float deathBloodEmissionRate = 70f;
        [SerializeField] protected bool _isWoman = false;

        /// <summary>
        /// Parent transform that Initialize instantiates every weapon prefab under.
        /// </summary>
        [SerializeField] protected Transform weaponPlaceInHand;
        [SerializeField] private AudioClip footstepSound;
        /// <summary>
        /// PlayGetHitSound picks one clip uniformly at random, so the array needs at least one
        /// entry for that lookup.
        /// </summary>
        [SerializeField] private AudioClip[] _getHitSounds;
        [SerializeField] private AudioClip[] _deathSounds;
        [SerializeField] private AudioClip _pickUpSound;
        [SerializeField] private ParticleSystem bloodParticleSystem;
        [SerializeField] public UIController UiController;

        /// <summary>
        /// Backing field for Cell, serialized so the placement is kept with the scene.
        /// </summary>
        [SerializeField] [HideInInspector] private Cell _cell;
        [Header("Weapons")]
        public List<GameObject> Weapons;
        /// <summary>
        /// The active weapon. It is null when Weapons is empty, which IsAttackable, IsWeaponLoaded
        /// and IsWeaponAttached check for.
        /// </summary>
        [HideInInspector] public Weapon Weapon;
        protected List<Weapon> WeaponsInInventory = new List<Weapon>();
        public int AmmoInInventory;

        /// <summary>
        /// The number of tiles the unit can move per action point.
        /// </summary>
        [SerializeField]
        private float _movementRangePerPoint = 7.0f;

        /// <summary>
        /// Number of points an unit can perform actions with.
        /// </summary>
        [SerializeField]
        private int _actionPoints = 1;

        /// <summary>
        /// Hit points of an unit. When too low, unit is destroyed.
        /// </summary>
        [SerializeField]
        private int _hitPoints;
        /// <summary>
        /// CalculateDamage subtracts this from damage against a Unit and clamps the result at zero.
        /// </summary>
        public int DefenceFactor;
        [Header("Loots")]
        [SerializeField] public int LootCapacity;
        [SerializeField] public int Loot;
        [Header("Bandages")]
        public int Bandages;
        public int BandageHeal;
        public int BandageUseCost;
        public int BandageUseRange;


        public int ViewRange = 10;

        public LayerMask ViewMask;
        [SerializeField]
        [Tooltip("Obstacles considered when shooting")]
        private LayerMask _obstacles;

        public bool IsInteractable = true;
        /// <summary>
        /// Paths to reachable, enterable cells. GetAvailableDestinations fills it, FindPath reads
        /// it, and OnTurnEnd clears it.
        /// </summary>
        private Dictionary<Cell, List<Cell>> cachedPaths;

        /// <summary>
        /// Delegates to the current state's transition, so UnitState must already exist, which
        /// Initialize ensures.
        /// </summary>
        public void SetState(UnitState state)
        {
            UnitState.MakeTransition(state);
        }
        /// <summary>
        /// Makes UnitAttacked fire only for the first hit this unit takes; nothing in this class
        /// resets it.
        /// </summary>
        private bool _wasAttacked = false;
        public UnitState UnitState { get; set; }

        public List<Buff> Buffs { get; private set; }
        /// <summary>
        /// The serialized starting hit points captured by Initialize; used as the denominator of
        /// HitPointsRelative.
        /// </summary>
        public int TotalHitPoints { get; private set; }
        public int TotalActionPoints { get; private set; }

        protected AudioSource audioSource;

        public event EventHandler UnitClicked;

        public event EventHandler UnitSelected;

        public event EventHandler UnitDeselected;

        public event EventHandler UnitHighlighted;

        public event EventHandler UnitDehighlighted;

        public event EventHandler<AttackEventArgs> UnitAttacked;

        public event EventHandler<AttackEventArgs> UnitDestroyed;

        public event EventHandler<MovementEventArgs> UnitMoved;

        public float MovementAnimationSpeed;

        /// <summary>
        /// Example: 30 of 40 hit points gives 0.75. Overkill damage makes it negative, and a
        /// TotalHitPoints of 0 gives infinity or NaN from the float division.
        /// </summary>
        public float HitPointsRelative
        {
            get
            {
                return HitPoints / (float)TotalHitPoints;
            }
        }


        [SerializeField] private int _playerNumber;

        [SerializeField] protected Animator _animator;

        [SerializeField] protected Transform _attackCameraPosition;
        [SerializeField] protected Transform _attackCameraPosition2;


        public Cell Cell
        {
            get
            {
                return _cell;
            }

            // Keeps cell occupancy in sync. The old cell is freed, then the new one is marked
            // taken with this unit as its occupant. Assigning the same cell does nothing, and null
            // leaves the unit off the grid.
            set
            {
                if (_cell == value)
                {
                    return;
                }

                if (_cell != null)
                {
                    _cell.IsTaken = false;
                    _cell.CurrentUnit = null;
                }

                _cell = value;

                if (value != null)
                {
                    _cell.IsTaken = true;
                    _cell.CurrentUnit = this;
                }
            }
        }
        public int HitPoints
        {
            get
            {
                return _hitPoints;
            }

            set
            {
                _hitPoints = value;
            }
        }
        /// <summary>
        /// Plays the pickup sound and spends collectCost through ActionPerformed (0 by default). It
        /// then adds the loot and lets the current square drop anything over capacity, which
        /// requires Cell to be a TbsSquare.
        /// </summary>
        public void CollectLootAndDropOverload(int loot, int collectCost = 0, bool forceAnimationOnUI = false)
        {
            audioSource.PlayOneShot(_pickUpSound);
            // Must be set before ActionPerformed, which consumes _currentActionCost and resets it
            // to 0.
            _currentActionCost = collectCost;
            ActionPerformed();
            var lootInit = Loot;
            Loot += loot;
            (Cell as TbsSquare).DropOverloadedLoot(this);
            // The UI reacts only when loot actually changed, or when the caller forces it.
            if (loot != 0 || forceAnimationOnUI == true)
            {
                // Compared after the overload drop: if the drop brings Loot back to or below its
                // starting value, the zoom is shown in its "false" form.
                if (Loot > lootInit)
                {
                    UiController.RefreshUI();
                    UiController.ZoomCollectedLoots(true);
                }
                else
                {
                    UiController.ZoomCollectedLoots(false);
                }
            }
        }

        /// <summary>
        /// Movement-cost budget bought by a single action point; Move and GetAvailableDestinations
        /// divide or multiply by it.
        /// </summary>
        public float MovementRangePerPoint
        {
            get
            {
                return _movementRangePerPoint;
            }
        }


        public int ActionPoints
        {
            get
            {
                return _actionPoints;
            }

            // Only this class and subclasses change the count, mainly through ActionPerformed and
            // OnTurnStart.
            protected set
            {
                _actionPoints = value;
            }
        }


        public int PlayerNumber
        {
            get
            {
                return _playerNumber;
            }

            set
            {
                _playerNumber = value;
            }
        }


        public bool IsMoving { get; set; }

        /// <summary>
        /// Avatar and floating-stats updates apply only to CharacterUnit instances. Enabling
        /// deletes the avatar before adding it, so repeated calls leave a single avatar.
        /// </summary>
        public void SetInteractable(bool condition)
        {
            IsInteractable = condition;
            if (this is CharacterUnit)
            {
                if (condition == true)
                {
                    UiController.DeleteUnitAvatar(this as CharacterUnit);
                    UiController.AddUnitAvatar(this as CharacterUnit);
                }
                else
                {
                    UiController.DeleteUnitAvatar(this as CharacterUnit);
                }
                UiController.FloatingUnitStats.RefreshCanvas(false);
            }
        }
        /// <summary>
        /// A unit is a valid target only while alive and interactable.
        /// </summary>
        public bool IsTargetable
        {
            get
            {
                return HitPoints > 0 && IsInteractable == true;
            }
        }

        public abstract void MarkAsDefending();

        public abstract void MarkAsAttacking();

        public abstract void MarkAsDestroyed();

        public abstract void MarkAsFriendly();

        public abstract void MarkAsReachableEnemy(Vector3 fromPosition);

        public abstract void MarkAsSelected();

        public abstract void MarkAsFinished();

        public abstract void UnMark();

        /// <summary>
        /// Explicit interface implementation that hands the component's transform to IAttackable
        /// users.
        /// </summary>
        Transform IAttackable.transform
        {
            get
            {
                return transform;
            }
        }
        /// <summary>
        /// This method is called after unit is instantiated. Can be used instead of constructors.
        /// </summary>
        /// <param name="cellGrid">2D grid of cells on which unit is instantiated.</param>
        public virtual void Initialize(CellGrid cellGrid)
        {
            // Everything below depends on the serialized inspector values already being in place.
            _cellGrid = cellGrid;
            Buffs = new List<Buff>();
            UnitState = new UnitStateNormal(this);
            _materialPropertyBlock = new MaterialPropertyBlock();

            // The current serialized values become the maxima: HitPointsRelative divides by
            // TotalHitPoints, and OnTurnStart refills to TotalActionPoints.
            TotalHitPoints = HitPoints;
            TotalActionPoints = ActionPoints;
            audioSource = GetComponent<AudioSource>();
            // Instantiated weapons are collected in prefab order, so inventory index 0 matches
            // Weapons[0].
            for (int i = 0; i < Weapons.Count; i++)
            {
                GameObject weapon = Instantiate(Weapons[i], weaponPlaceInHand);
                WeaponsInInventory.Add(weapon.GetComponent<Weapon>());
            }
            if (WeaponsInInventory.Count > 0)
            {
                SetActualWeapon(WeaponsInInventory[0]);
            }

            // LanguageChanged is static, so OnDestroy removes this handler to stop the event from
            // calling into a destroyed unit.
            LanguageController.LanguageChanged += UpdateNameAndType;
        }
        private void OnDestroy()
        {
            LanguageController.LanguageChanged -= UpdateNameAndType;
        }

        protected void UpdateNameAndType()
        {
            CharacterName = LocalizationManager.GetTextForKey(CharacterNameKey);
            CharacterType = LocalizationManager.GetTextForKey(CharacterTypeKey);
        }

        /// <summary>
        /// Deactivates every inventory weapon and then activates the chosen one, so only one weapon
        /// is shown and referenced at a time.
        /// </summary>
        protected void SetActualWeapon(Weapon weapon)
        {
            WeaponsInInventory.ForEach(x => x.gameObject.SetActive(false));
            weapon.gameObject.SetActive(true);
            Weapon = weapon;
        }
        protected virtual void OnMouseDown()
        {
            UnitClick();
        }

        /// <summary>
        /// Processes a unit click, invokes Clicked event.
        /// </summary>
        public void UnitClick(bool forceClick = false)
        {
            // forceClick skips the checks; otherwise clicks over UI elements, or while FlyCamera
            // is blocked, are ignored.
            if (forceClick || (EventSystem.current.IsPointerOverGameObject() == false && FlyCamera.IsBlocked == false))
            {
                UnitClicked?.Invoke(this, new EventArgs());
            }
        }

        protected virtual void OnMouseEnter()
        {
            // Dead units (HitPoints at or below 0) are not highlighted, but OnMouseExit always
            // raises the dehighlight event.
            if (EventSystem.current.IsPointerOverGameObject() == false && FlyCamera.IsBlocked == false && HitPoints > 0)
            {
                UnitHighlighted?.Invoke(this, new EventArgs());
            }
        }

        protected virtual void OnMouseExit()
        {
            UnitDehighlighted?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Refreshes unit's ActionPoints count and marks as friendly
        /// </summary>
        public virtual void OnTurnStart()
        {
            ActionPoints = TotalActionPoints;
            SetState(new UnitStateMarkedAsFriendly(this));
        }

        /// <summary>
        /// Clears cached paths, handles buffs expiration and marks as normal.
        /// </summary>
        public virtual void OnTurnEnd()
        {
            // Dropping the cache stops FindPath from returning last turn's paths before
            // GetAvailableDestinations runs again.
            cachedPaths = null;

            // A buff is undone and removed at the turn end where its Duration is 0, and the rest
            // count down. Example: Duration 2 becomes 1, then 0, and the buff is undone at the
            // third turn end.
            Buffs.FindAll(b => b.Duration == 0).ForEach(b => b.Undo(this));
            Buffs.RemoveAll(b => b.Duration == 0);
            Buffs.ForEach(b => b.Duration--);

            SetState(new UnitStateNormal(this));
        }

        /// <summary>
        /// Marks unit as destroyed and dissolves it.
        /// </summary>
        protected virtual void OnDestroyed()
        {
            MarkAsDestroyed();
            Dissolve();
        }

        /// <summary>
        /// Fades out over two seconds and destroys the GameObject once the fade completes.
        /// </summary>
        private void Dissolve()
        {
            Fade(false, 2f, () =>
            {
                Destroy(gameObject);
            });
        }

        /// <summary>
        /// The running fade coroutine; each new Fade stops it so only one fade drives the opacity.
        /// </summary>
        private Coroutine _fader = null;

        /// <summary>
        /// Here Opacity 0 is fully visible and 1 is fully faded, so fading in goes toward 0. A
        /// duration of 0 or less applies the end state and callback immediately.
        /// </summary>
        protected void Fade(bool fadeIn, float duration, Action onComplete = null)
        {
            if (_fader != null)
            {
                StopCoroutine(_fader);
            }

            if (duration > 0)
            {
                _fader = StartCoroutine(FadeCoroutine(fadeIn, duration, onComplete));
            }
            else
            {
                if (fadeIn)
                {
                    Renderer.enabled = true;
                    _currentOpacity = 0;
                    SetOpacity(0);
                }
                else
                {
                    Renderer.enabled = false;
                    _currentOpacity = 1;
                    SetOpacity(1);
                }

                onComplete?.Invoke();
            }
        }

        private IEnumerator FadeCoroutine(bool fadeIn, float duration, Action onComplete)
        {
            float t;

            if (fadeIn)
            {
                Renderer.enabled = true;
                // Resumes from the current opacity. Example: duration 2 and _currentOpacity 0.5
                // give t = 1, so one second of fade-in remains.
                t = duration - _currentOpacity * duration;

                while (t < duration)
                {
                    t += Time.deltaTime;
                    _currentOpacity = 1 - t / duration;
                    SetOpacity(_currentOpacity);
                    yield return null;
                }

                // The final assignment pins the exact end value even if the last frame overshot
                // it.
                _currentOpacity = 0;
                SetOpacity(_currentOpacity);
            }
            else
            {
                // Example: opacity 0.25 and duration 2 give t = 0.5, leaving 1.5 seconds of
                // fade-out.
                t = _currentOpacity * duration;

                while (t < duration)
                {
                    _currentOpacity = t / duration;
                    SetOpacity(_currentOpacity);
                    t += Time.deltaTime;
                    yield return null;
                }

                _currentOpacity = 1;
                SetOpacity(_currentOpacity);
            }

            // The callback runs after the end value is applied; Dissolve relies on this to destroy
            // the object.
            onComplete?.Invoke();
            _fader = null;
        }

        protected void SetOpacity(float opacity)
        {
            // Reads the existing block first so that other per-renderer properties are kept when
            // Opacity is written.
            Renderer.GetPropertyBlock(_materialPropertyBlock);
            _materialPropertyBlock.SetFloat("Opacity", opacity);
            Renderer.SetPropertyBlock(_materialPropertyBlock);
            // A fully faded renderer is switched off.
            if (opacity == 1)
            {
                Renderer.enabled = false;
            }
        }
        /// <summary>
        /// The renderer whose material Opacity the fades drive; it must be assigned before Fade or
        /// SetOpacity run.
        /// </summary>
        public Renderer Renderer;

        /// <summary>
        /// Marks unit as selected and invokes Selected event.
        /// </summary>
        public virtual void OnUnitSelected()
        {
            SetState(new UnitStateMarkedAsSelected(this));
            UnitSelected?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Marks unit as friendly and invokes Deselected event
        /// </summary>
        public virtual void OnUnitDeselected()
        {
            SetState(new UnitStateMarkedAsFriendly(this));
            UnitDeselected?.Invoke(this, new EventArgs());
        }

        public virtual void Highlight(Dictionary<Pair, Cell> cells = null)
        {
        }
        public virtual void Dehighlight()
        {
            // Hides the floating stats panel only when it is showing.
            FloatingUnitStatsController floatingText = UiController.FloatingUnitStats;
            if (floatingText.IsActive == true)
            {
                floatingText.Deactivate();
            }
        }
        /// <summary>
        /// sourceCell is a parameter rather than the unit's own Cell, so callers can test a shot
        /// from another cell. A null target returns false before any raycast.
        /// </summary>
        public bool IsAttackable(Cell sourceCell, Cell otherCell, int otherPlayerNumber)
        {
            if (otherCell == null)
                return false;
            Vector3 origin = sourceCell.transform.position + Vector3.up * 1.5f;
            //emitir raycast para checar range
            Vector3 direction = otherCell.transform.position + Vector3.up * 1.5f - origin;
            // The ray runs between points 1.5 units above each cell, and its length is exactly the
            // distance between them, so objects past the target are not counted.
            bool obstacleIsBlockingSigth = Physics.Raycast(origin, direction, direction.magnitude, _obstacles);



            // All must hold: a weapon exists, grid distance is within range, the target belongs to
            // another player, there are enough action points for the attack cost, the weapon is
            // loaded, and the line of sight is clear.
            return Weapon != null
                && sourceCell.GetDistance(otherCell) <= Weapon.Stats.Range
                && otherPlayerNumber != PlayerNumber
                && ActionPoints >= Weapon.Stats.AttackCost
                && IsWeaponLoaded()
                && !obstacleIsBlockingSigth;
        }

        public bool IsWeaponLoaded()
        {
            if (Weapon == null) return false;
            // Weapons that do not use ammo always count as loaded; ammo weapons need a non-empty
            // magazine.
            if (Weapon.Stats.IsUsingAmmo)
            {
                if (Weapon.AmmoInMagazine == 0) return false;
            }
            return true;
        }

        public bool IsWeaponAttached()
        {
            return Weapon != null;
        }

        public bool EnoughActionPointsToShot()
        {
            // Reads Weapon without a null check, so callers must ensure a weapon is attached.
            return Weapon.Stats.AttackCost <= _actionPoints;
        }

        /// <summary>
        /// Shared between AttackHandler and the later AttackReachedTarget callback, which runs
        /// after the weapon's shot arrives.
        /// </summary>
        IAttackable _objectToAttack;
        AttackAction _attackAction;
        /// <summary>
        /// Pending cost that ActionPerformed subtracts from ActionPoints and then resets.
        /// </summary>
        protected int _currentActionCost = 0;

        public void AttackHandler(IAttackable objectToAttack)
        {
            // The target is stored before the weapon checks, so it is updated even when the attack
            // is abandoned.
            _objectToAttack = objectToAttack;
            if (IsWeaponAttached() == false || IsWeaponLoaded() == false) return;

            // Decremented for every attack that passes the checks above.
            Weapon.AmmoInMagazine--;

            MarkAsAttacking();

            if (objectToAttack is Unit)
            {
                (objectToAttack as Unit).MarkAsDefending();
            }

            // Damage and the critical roll are fixed here, before the animation; the accuracy roll
            // happens later, in AttackReachedTarget.
            _attackAction = DealDamage(objectToAttack);

            StartAttackSequence(objectToAttack);
        }

        /// <summary>
        /// Both flags make IsUnitFree return false. attackingNow is cleared by
        /// AttackWithoutAttackMove, which releases the spawner loop.
        /// </summary>
        protected bool attackingSpawner = false;
        protected bool attackingNow = false;
        public void AttackInSpawnerHandler(Unit[] unitsToAttack, int actionCost, Action onComplete = null)
        {
            StartCoroutine(AttackInSpawnerSequence(unitsToAttack, actionCost, onComplete));
        }

        /// <summary>
        /// Attacks the units one at a time, polling every frame until attackingNow is cleared. A
        /// StartAttackSequence that never clears it stalls the loop. This path neither touches the
        /// magazine nor rolls damage.
        /// </summary>
        private IEnumerator AttackInSpawnerSequence(Unit[] unitsToAttack, int actionCost, Action onComplete = null)
        {
            _currentActionCost = actionCost;
            attackingSpawner = true;
            attackingNow = false;
            foreach (Unit unit in unitsToAttack)
            {
                _objectToAttack = unit;
                attackingNow = true;
                StartAttackSequence(unit);
                while (attackingNow) yield return null;
            }
            attackingSpawner = false;
            onComplete?.Invoke();
        }

        public void Attack()
        {
            // AttackReachedTarget runs only when the weapon invokes this callback.
            Weapon.Attack(_objectToAttack.transform, ()=> { AttackReachedTarget(); });
        }

        private void AttackReachedTarget()
        {
            // In a spawner attack the target takes 1000 damage, with no accuracy roll or floating
            // text. The early return keeps the actionCost set by AttackInSpawnerSequence.
            if (attackingSpawner == true)
            {
                _objectToAttack.DefendHandler(this, 1000);
                return;
            }
            else if (IsAttackAccurate())
            {
                // A hit applies the damage rolled in DealDamage; a miss still shows a zero-damage
                // popup.
                _objectToAttack.DefendHandler(this, _attackAction.Damage);
                UiController.FloatingHitInfo.CreateInstance(_objectToAttack, _attackAction.Damage, _attackAction.IsCritical);
            }
            else
            {
                UiController.FloatingHitInfo.CreateInstance(_objectToAttack, 0, false);
            }
            // Only records the cost; ActionPerformed spends it when it is next called.
            _currentActionCost = _attackAction.ActionCost;
            bool IsAttackAccurate()
            {
                // Example: accuracy 70 hits when the roll in 0–100 is at most 70. Accuracy of 100
                // or more always hits.
                return Random.Range(0.0f, 100.0f) <= GetAccuracy(_objectToAttack.Cell);
            }
        }

        /// <summary>
        /// Adds time delay to AttackHandler.
        /// </summary>
        /// <param name="objectToAttack">IAttackable object to attack.</param>
        protected virtual void StartAttackSequence(IAttackable objectToAttack)
        {
        }
        protected IEnumerator AttackWithoutAttackMove(bool skipTakingOut = false, bool freezeAfterShot = false)
        {
            PlayAttackAnimation(skipTakingOut, freezeAfterShot);
            // A fixed four-second wait before the unit counts as free again and the spawner loop
            // moves to the next target.
            yield return new WaitForSeconds(4.0f);
            attackingNow = false;

        }

        /// <summary>
        /// Plays animations on attack.
        /// </summary>
        protected virtual void PlayAttackAnimation(bool skipTakingOut = false, bool freezeAfterShot = false)
        {
        }

        public float GetAccuracy(Cell targetCell)
        {
            // Accuracy drops per tile beyond the first and is not clamped. Example: Accuracy 90,
            // AccuracyLosePerTile 5 and distance 4 give 90 − 3×5 = 75; an adjacent target gets the
            // full 90.
            return Weapon.Stats.Accuracy - (Cell.GetDistance(targetCell) - 1) * Weapon.Stats.AccuracyLosePerTile;
        }

        /// <summary>
        /// Get the attack action with damage calculated, critical or not.
        /// </summary>
        /// <param name="defender">Unit attacked unit.</param>
        protected virtual AttackAction DealDamage(IAttackable defender)
        {
            if (defender is BuildingPart)
            {
                // Building parts always take 1 damage and never receive a critical hit.
                return new AttackAction(1, Weapon.Stats.AttackCost, false);
            }
            // Strictly less than, so a CriticalHitChance of 0 never crits.
            bool critical = Random.Range(0.0f, 100.0f) < Weapon.Stats.CriticalHitChance;
            int damage = CalculateDamage(defender);
            // The critical multiplier is applied after defence, rounding up. Example: 7 becomes
            // ceil(12.6) = 13.
            damage = critical ? Mathf.CeilToInt(damage * 1.8f) : damage;
            return new AttackAction(damage, Weapon.Stats.AttackCost, critical);
        }
        public int CalculateDamage(IAttackable defender)
        {
            int damage = Weapon.Stats.Damage;
            if (defender is Unit)
            {
                // dir points from the defender's cell to the attacker, so the angle to the
                // defender's forward is near 0 when attacked from the front.
                Vector3 dir = transform.position - defender.Cell.transform.position;
                float angle = Vector3.Angle((defender as Unit).transform.forward, dir);
                // Above 136° the attacker is behind the defender (×1.7); above 46° it is on a side
                // (×1.4); otherwise base damage applies.
                if (angle > 136)
                {
                    damage = Mathf.CeilToInt(damage * 1.7f); // surpresa
                }
                else if (angle > 46)
                {
                    damage = Mathf.CeilToInt(damage * 1.4f);
                    // lados
                }
                // Example: base 10 from behind is ceil(17) = 17, and a DefenceFactor of 5 leaves
                // 12. The clamp keeps the result between 0 and the boosted damage.
                return Mathf.Clamp(damage - (defender as Unit).DefenceFactor, 0, damage);
            }
            return damage;
        }
        /// <summary>
        /// Subtracts the pending cost and clears it. Only an exact 0 switches the unit to the
        /// finished state.
        /// </summary>
        protected virtual void ActionPerformed()
        {
            ActionPoints -= _currentActionCost;
            _currentActionCost = 0;

            if (ActionPoints == 0)
            {
                SetState(new UnitStateMarkedAsFinished(this));
            }
        }
        public void DefendHandler(Unit aggressor, int damage)
        {
            // Damage is applied first, so the events and the branch below see the new hit points.
            HitPoints -= damage;

            if (_wasAttacked == false)
            {
                UnitAttacked?.Invoke(this, new AttackEventArgs(aggressor, this, damage));
                _wasAttacked = true;
            }

            // At or below 0 hit points the loot is dropped before UnitDestroyed is raised, then
            // death effects play. Blood faces the aggressor in both branches.
            if (HitPoints <= 0)
            {
                DropLootHandler();
                UnitDestroyed?.Invoke(this, new AttackEventArgs(aggressor, this, damage));
                PlayDeathAnimation();
                PlayDeathSound();
                PlayBloodEffect(aggressor.transform.position, deathBloodEmissionRate);
            }
            else
            {
                PlayGetHitAnimation();
                PlayBloodEffect(aggressor.transform.position, injuryBloodEmissionRate);
            }
        }

        /// <summary>
        /// Units off the grid drop nothing. A unit on an always-taken cell tries its neighbours in
        /// order: the first free cell, else the first cell with an enemy, else the first cell with
        /// a character unit. If no neighbour qualifies, nothing is dropped.
        /// </summary>
        private void DropLootHandler()
        {
            if (Cell == null) return;
            if (!Cell.AlwaysTaken)
            {
                (Cell as TbsSquare).DropLoot(this);
            }
            else
            {
                List<Cell> neighs = Cell.GetNeighbours(UiController.CellGrid.Cells);
                TbsSquare cell = null;
                foreach (Cell neigh in neighs)
                {
                    if (neigh.CurrentUnit == null && !neigh.IsTaken && !neigh.AlwaysTaken)
                    {
                        cell = neigh as TbsSquare;
                        break;
                    }
                }
                if (cell != null)
                {
                    cell.DropLoot(this);
                }
                else
                {
                    foreach (Cell neigh in neighs)
                    {
                        if (neigh.CurrentUnit != null && neigh.CurrentUnit is EnemyUnit && !neigh.AlwaysTaken)
                        {
                            cell = neigh as TbsSquare;
                            break;
                        }
                    }
                    if (cell != null)
                    {
                        cell.DropLoot(this);
                    }
                    else
                    {
                        foreach (Cell neigh in neighs)
                        {
                            if (neigh.CurrentUnit != null && neigh.CurrentUnit is CharacterUnit && !neigh.AlwaysTaken)
                            {
                                cell = neigh as TbsSquare;
                                break;
                            }
                        }
                        if (cell != null)
                        {
                            // The character on that cell takes the whole Loot directly at no
                            // action cost before the drop runs.
                            cell.CurrentUnit.CollectLootAndDropOverload(Loot);
                            cell.DropLoot(this);
                        }
                    }
                }
                    
            }
            
        }

        private void PlayBloodEffect(Vector3 aggressorPosition, float emissionRate)
        {
            // A new particle instance is created at the unit for each hit and rotated to face the
            // aggressor.
            ParticleSystem bloodParticles = Instantiate(bloodParticleSystem.gameObject, transform.position, Quaternion.identity).GetComponent<ParticleSystem>();
            bloodParticles.transform.LookAt(aggressorPosition);
            var emission = bloodParticles.emission;
            emission.rateOverTime = emissionRate;
            bloodParticles.Play();
        }

        /// <summary>
        /// Plays animations on getting hit.
        /// </summary>
        protected virtual void PlayGetHitAnimation()
        {
        }

        /// <summary>
        /// Plays animations on being destroyed.
        /// </summary>
        protected virtual void PlayDeathAnimation()
        {
        }

        public virtual void Move(Cell destinationCell, List<Cell> path, Dictionary<Pair, Cell> cells = null, float speed = 1f)
        {
            // Cost is the path's total movement cost per action-point range, rounded up. Example:
            // total 9 with a range of 7 gives ceil(1.29) = 2 points.
            _currentActionCost = Mathf.CeilToInt(path.Sum(cell => cell.MovementCost) / MovementRangePerPoint);

            Cell sourceCell = Cell;
            // The destination is claimed and the source freed before any animation starts.
            Cell = destinationCell;

            // A zero speed product teleports the unit, finishes the move and picks up the
            // destination's loot. UnitMoved fires right away in both branches, before the
            // animation ends.
            if (MovementAnimationSpeed * speed > 0)
            {
                IsMoving = true;
                MovementAnimation(path, null, cells, speed);
            }
            else
            {
                transform.position = Cell.transform.position;
                OnMoveFinished();
                (Cell as TbsSquare).LootBag.GetLoot(this);
            }


            UnitMoved?.Invoke(this, new MovementEventArgs(sourceCell, destinationCell, path));
        }

        /// <summary>
        /// Update Move to not require a cell
        /// </summary>
        /// <param name="destination">Destination position</param>
        /// <param name="onComplete">Callback to run when the movement is completed</param>
        public virtual void MoveWithoutGrid(Vector3 destination, Action onComplete = null, bool collideWithOtherUnits = true)
        {

            // Turns off Player/Enemy collisions for this move and restores the previous setting
            // when onComplete runs, so the restore depends on the callback being invoked.
            if (!collideWithOtherUnits)
            {
                int enemyLayer = LayerMask.NameToLayer("Enemy");
                int playerLayer = LayerMask.NameToLayer("Player");
                bool ignoredBefore = Physics.GetIgnoreLayerCollision(playerLayer, enemyLayer);
                Physics.IgnoreLayerCollision(playerLayer, enemyLayer);
                onComplete += () => { Physics.IgnoreLayerCollision(playerLayer, enemyLayer, ignoredBefore); };
            }

            // Leaving the grid frees the old cell. With Cell null, OnMoveFinished skips
            // OnCellReached and ActionPerformed.
            Cell = null;
            if (MovementAnimationSpeed > 0)
            {
                IsMoving = true;
                MovementAnimation(destination, onComplete);
            }
            else
            {
                transform.position = destination;
                onComplete?.Invoke();
            }
        }

        /// <summary>
        /// Update Move to not require a grid
        /// </summary>
        /// <param name="destinationCell">Destination cell</param>
        /// <param name="onComplete">Callback to run when the movement is completed</param>
        public virtual void MoveWithoutGrid(Cell destinationCell, Action onComplete = null)
        {
            Cell = destinationCell;
            // IsMoving is cleared through the callback as well as by OnMoveFinished.
            onComplete += () => { IsMoving = false; };
            if (MovementAnimationSpeed > 0)
            {
                IsMoving = true;
                MovementAnimation(destinationCell.transform.position, onComplete);
            }
            else
            {
                transform.position = destinationCell.transform.position;
                OnMoveFinished();
                onComplete();
            }
        }

        private IEnumerator MoveWithoutCells(Vector3 destination, Action onComplete)
        {
            // Runs the full turn-and-walk before invoking the callback.
            yield return LookAndMoveTowards(destination);
            onComplete();
        }

        /// <summary>
        /// Turn to face destination and move towards the given position
        /// </summary>
        /// <param name="destination">Position to reach</param>
        /// <param name="speed">Optional speed multiplier</param>
        protected IEnumerator LookAndMoveTowards(Vector3 destination, float speed = 1f)
        {
            // Facing uses the unit's own height so the model turns without tilting.
            var destinationVectorOnSameHeight = new Vector3(destination.x, transform.position.y, destination.z);
            transform.LookAt(destinationVectorOnSameHeight);
            // Stops within 0.1 units without snapping to the exact destination.
            while (Vector3.Distance(transform.position, destination) > .1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, destination, Time.deltaTime * MovementAnimationSpeed * speed);
                yield return 0;
            }
        }

        protected virtual void MovementAnimation(Vector3 destination, Action onComplete = null)
        {
            _animator.SetBool("IsRunning", true);
            // OnMoveFinished is placed first, so it runs before the caller's callback.
            Action OnMoveCoroutineComplete = () => { OnMoveFinished(); };
            if (onComplete != null)
            {
                OnMoveCoroutineComplete += onComplete;
            }
            StartCoroutine(MoveWithoutCells(destination, OnMoveCoroutineComplete));
        }
        protected virtual void MovementAnimation(List<Cell> path, Action onComplete = null, Dictionary<Pair, Cell> cells = null, float speed = 1f)
        {
            _animator.SetBool("IsRunning", true);
            // After the walk, OnMoveFinished runs and then the destination square's loot bag is
            // collected.
            onComplete += () => { OnMoveFinished(); (Cell as TbsSquare).LootBag.GetLoot(this); };
            // Reverses the caller's list in place, so the list that Move passes to UnitMoved is
            // already reversed when this branch runs.
            path.Reverse();
            StartCoroutine(MoveThroughCells(path, onComplete, cells, speed));
        }

        protected virtual IEnumerator MoveThroughCells(List<Cell> path, Action onComplete, Dictionary<Pair, Cell> cells = null, float speed = 1f)
        {
            foreach (var cell in path)
            {
                // Each cell is reached in turn before the unit turns toward the next one.
                yield return LookAndMoveTowards(cell.transform.position, speed);
            }

            onComplete();
        }

        protected virtual void OnMoveFinished()
        {
            _animator.SetBool("IsRunning", false);
            IsMoving = false;
            // Only grid moves trigger the cell-reached hook and spend the pending action cost.
            if (Cell != null)
            {
                Cell.OnCellReached();
                ActionPerformed();
            }

        }

        /// <summary>
        /// Play step sound
        /// </summary>
        public void PlayStepSound()
        {
            audioSource.PlayOneShot(footstepSound);
        }
        public void PlayGetHitSound()
        {
            // Unity's implicit bool is false for a missing AudioSource, which skips the sound.
            if (audioSource)
                audioSource.PlayOneShot(_getHitSounds[UnityEngine.Random.Range(0, _getHitSounds.Length)]);
        }
        private void PlayAttackSound()
        {
        }
        private void PlayDeathSound()
        {
            if (audioSource)
                audioSource.PlayOneShot(_deathSounds[UnityEngine.Random.Range(0, _deathSounds.Length)]);
        }

        public bool IsUnitFree()
        {
            // A unit counts as free only while it is not moving, not attacking and not in a
            // spawner sequence.
            return !IsMoving && !attackingNow && !attackingSpawner;
        }
        /// <summary>
        /// A destination must not be permanently blocked, occupied or hidden. IsCellTraversable
        /// only requires the cell to be unoccupied, so paths may cross hidden cells.
        /// </summary>
        public virtual bool IsCellMovableTo(Cell cell)
        {
            if (cell.AlwaysTaken)
                return false;
            return !cell.IsTaken && cell.IsVisible;
        }

        public virtual bool IsCellTraversable(Cell cell)
        {
            return !cell.IsTaken;
        }

        /// <summary>
        /// Temp access for the finder to allow movement of player while generating new grid
        /// </summary>
        private static DijkstraPathfinding _pathfinder = new DijkstraPathfinding();
        private static IPathfinding _fallbackPathfinder = new AStarPathfinding();

        /// <summary>
        /// Rebuilds the path cache. Cells within one point's range go into the first dictionary;
        /// anything beyond that, up to the full action-point budget, goes into the second. Example:
        /// range 7 and 2 points put cost 5 in the first, cost 12 in the second, and exclude cost
        /// 15.
        /// </summary>
        public void GetAvailableDestinations(Dictionary<Pair, Cell> cells, out Dictionary<Pair, Cell> cellsInOnePointRange, out Dictionary<Pair, Cell> cellsInTwoPointsRange)
        {
            cachedPaths = new Dictionary<Cell, List<Cell>>();
            cellsInOnePointRange = new Dictionary<Pair, Cell>();
            cellsInTwoPointsRange = new Dictionary<Pair, Cell>();

            Dictionary<Cell, List<Cell>> paths = CachePaths(cells);

            foreach (Cell cell in paths.Keys)
            {
                if (IsCellMovableTo(cell))
                {
                    var path = paths[cell];
                    var pathMovementCost = path.Sum(c => c.MovementCost);

                    if (pathMovementCost <= MovementRangePerPoint * ActionPoints)
                    {
                        cachedPaths.Add(cell, path); // cache free cell paths

                        if (pathMovementCost <= MovementRangePerPoint)
                        {
                            cellsInOnePointRange.Add(cell.Key, cell);
                        }
                        else
                        {
                            cellsInTwoPointsRange.Add(cell.Key, cell);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds paths to all of the reachable cells.
        /// </summary>
        /// <returns>Dictionary containing paths for all cells.</returns>
        private Dictionary<Cell, List<Cell>> CachePaths(Dictionary<Pair, Cell> cells)
        {
            SetGraphEdges(cells);
            // Dijkstra from the unit's current cell over the edges just built.
            return _pathfinder.findAllPaths(_graphEdges, Cell);
        }

        public List<Cell> FindPath(Cell destination)
        {
            // On a cache miss, A* runs over the graph from the last SetGraphEdges call, which is
            // empty if none was built.
            if (cachedPaths != null && cachedPaths.ContainsKey(destination))
            {
                return cachedPaths[destination];
            }
            else
            {
                // Falls back to A* when the path is not cached
                return _fallbackPathfinder.FindPath(_graphEdges, Cell, destination);
            }
        }

        public virtual void SetGraphEdges(Dictionary<Pair, Cell> cells)
        {
            _graphEdges.Clear();

            foreach (Cell cell in cells.Values)
            {
                // Occupied cells are skipped, except the unit's own cell, which must stay in the
                // graph as the search start.
                if (!IsCellTraversable(cell) && !cell.Equals(Cell))
                    continue;

                // Prunes cells whose grid distance already exceeds the full movement budget.
                if (Cell.GetDistance(cell) > _movementRangePerPoint * ActionPoints)
                    continue;

                _graphEdges[cell] = new Dictionary<Cell, float>();

                foreach (Cell neighbour in cell.GetNeighbours(cells).FindAll(c => IsCellTraversable(c)))
                {
                    // Edge weight is the cost of entering the neighbour, so the start cell's own
                    // cost is never counted.
                    _graphEdges[cell][neighbour] = neighbour.MovementCost;
                }
            }
        }

        /// <summary>
        /// Adjacency map from each kept cell to its traversable neighbours and their entry costs.
        /// </summary>
        private Dictionary<Cell, Dictionary<Cell, float>> _graphEdges = new Dictionary<Cell, Dictionary<Cell, float>>();
        /// <summary>
        /// Current fade level (0 visible, 1 faded), which lets an interrupted fade resume where it
        /// stopped.
        /// </summary>
        private float _currentOpacity;
        private MaterialPropertyBlock _materialPropertyBlock;
        protected CellGrid _cellGrid = null;
    }
}
