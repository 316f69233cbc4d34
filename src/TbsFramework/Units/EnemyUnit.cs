/*
 * Drives an enemy unit whose visibility follows the fog state of the cell it stands on. It listens
 * to that cell's CellDiscovered and CellHidden events, moves those subscriptions to the
 * destination on each Move, and fades and re-layers its model to match. It keeps a set of observed
 * cells in line of sight within ViewRange, rebuilt on Initialize and Move; CanSeePlayer scans this
 * set for player 0 and Highlight displays it. When marked as a reachable enemy, it turns a shield
 * indicator toward the attacker and colours it by whether the attack comes from behind, the side
 * or the front.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.Serialization;
using GarlaNo;
using TbsFramework.Cells;
using TbsFramework.Grid;
using TbsFramework.Grid.GridStates;

namespace TbsFramework.Units
{
    public class EnemyUnit : Unit
    {
        /// <summary>
        /// Set only by MarkAsReachableEnemy and cleared by the other marks; ShowUnit reads it to
        /// show or hide the shield together with the unit.
        /// </summary>
        [HideInInspector] public bool IsReachableEnemy = false;
        /// <summary>
        /// Last value passed to ShowUnit.
        /// </summary>
        [HideInInspector] public bool IsVisible = false;
        public bool IsAwareOfPlayer = false;
        /// <summary>
        /// Units sharing this number become aware of the player together.
        /// </summary>
        public int Group;
        [HeaderAttribute("Unit circle")]
        [SerializeField] private GameObject _unitCircle;
        /// <summary>
        /// Shield emission colours by attack direction, chosen in SetShield.
        /// </summary>
        [SerializeField] private Color _fromBackColor = Color.red;
        [SerializeField] private Color _fromSideColor = Color.yellow;
        [SerializeField] private Color _fromFrontColor = Color.white;
        [HeaderAttribute("Shield")]
        [SerializeField] private Transform _shield;
        private Renderer _shieldRenderer;
        private MaterialPropertyBlock _shieldPropertyBlock;
        /// <summary>
        /// Cells this enemy can see, keyed by cell key and rebuilt by SetObservedCells.
        /// </summary>
        private Dictionary<Pair, Cell> _observedCells = new Dictionary<Pair, Cell>();

        public override void Initialize(CellGrid cellGrid)
        {
            base.Initialize(cellGrid);
            
            //Setting name for enemy
            if (_isWoman)
            {
                CharacterNameKey = CharacterNames.GetRandomFemaleNameKey();
            }
            else
            {
                CharacterNameKey = CharacterNames.GetRandomMaleNameKey();
            }
            
            CharacterTypeKey = CharacterNames.GetRandomZombieNicknameKey();
            UpdateNameAndType();
            // The shield's renderer and property block have to exist before SetShield colours the
            // shield.
            _shieldRenderer = _shield.GetComponentInChildren<Renderer>();
            _shieldPropertyBlock = new MaterialPropertyBlock();

            if (Cell != null)
            {
                if (!Cell.IsVisible)
                {
                    SetOpacity(1);
                }
                ShowUnit(Cell.IsVisible);
                // Subscribing here lets later discovery or hiding of this cell show or hide the
                // unit.
                Cell.CellDiscovered += OnCellDiscovered;
                Cell.CellHidden += OnCellHidden;
            }
            else
            {
                // A unit without a cell is simply shown.
                ShowUnit(true);
            }

            SetObservedCells(_cellGrid.CellsDictionary);
        }

        public override void MarkAsFriendly()
        {
            IsReachableEnemy = false;
        }

        public override void MarkAsReachableEnemy(Vector3 fromPosition)
        {
            IsReachableEnemy = true;
            SetShield(fromPosition);

            // The shield appears only on a visible cell; otherwise ShowUnit turns it on when the
            // cell is discovered, because IsReachableEnemy is already set.
            if (Cell.IsVisible)
                _shield.gameObject.SetActive(true);
        }

        private void SetShield(Vector3 fromPosition)
        {
            Vector3 vectorFromEnemyToPlayer = fromPosition - transform.position;
            // Signed angle around the up axis from the enemy's facing to the attacker, between
            // -180 and 180 degrees.
            float angleFromEnemyToPlayer = Vector3.SignedAngle(transform.forward, vectorFromEnemyToPlayer, Vector3.up);
            // The local rotation turns the shield toward the attacker relative to the enemy's
            // facing.
            _shield.localRotation = Quaternion.AngleAxis(angleFromEnemyToPlayer, Vector3.up);

            // Back is tested first because a back angle such as 150° also exceeds 46°. Beyond
            // ±136° counts as back, beyond ±46° as side, and anything within ±46° as front; for
            // example, 100° gives side and 30° gives front.
            if ((angleFromEnemyToPlayer > 180-44) || (angleFromEnemyToPlayer < -180+44))
            {
                SetEmissionColor(_fromBackColor);
            }
            else if ((angleFromEnemyToPlayer > 90-44) || (angleFromEnemyToPlayer < -90+44))
            {
                SetEmissionColor(_fromSideColor);
            }
            else
            {
                SetEmissionColor(_fromFrontColor);
            }
        }

        public override void MarkAsSelected()
        {
            IsReachableEnemy = false;
            // Selected and attacking enemies hide their ground circle.
            _unitCircle.SetActive(false);
        }

        public override void UnMark()
        {
            IsReachableEnemy = false;
            // The circle returns only on a visible cell, so enemies hidden by fog stay unmarked.
            _shield.gameObject.SetActive(false);

            if (Cell.IsVisible)
                _unitCircle.SetActive(true);
        }

        public override void MarkAsAttacking()
        {
            IsReachableEnemy = false;
            _unitCircle.SetActive(false);
        }

        public override void MarkAsDefending()
        {
            IsReachableEnemy = false;
            _shield.gameObject.SetActive(false);
            _unitCircle.SetActive(false);
        }

        public override void MarkAsDestroyed()
        {
            IsReachableEnemy = false;
            _unitCircle.SetActive(false);
            // Guarded because Cell may already be null; unsubscribing stops fog events from
            // reaching a destroyed unit.
            if (Cell != null)
            {
                Cell.CellDiscovered -= OnCellDiscovered;
                Cell.CellHidden -= OnCellHidden;
                Cell = null;
            }
        }

        public override void MarkAsFinished()
        {
            IsReachableEnemy = false;

            if (Cell.IsVisible)
                _unitCircle.SetActive(true);
        }

        /// <summary>
        /// Unmarks the observed cells but keeps the set, so the next Highlight can mark the same
        /// cells again.
        /// </summary>
        private void UnmarkObservedCells()
        {
            foreach (KeyValuePair<Pair, Cell> item in _observedCells)
            {
                item.Value.UnMark();
            }
        }

        private void SetObservedCells(Dictionary<Pair, Cell> cells)
        {
            // Keeps the previous set when either the dictionary or the unit's cell is missing;
            // Move passes null cells by default, which leaves the old set in place.
            if (cells == null || Cell == null)
            {
                return;
            }

            int column = (int)Cell.OffsetCoord.x;
            int row = (int)Cell.OffsetCoord.y;
            // The scan mirrors CharacterUnit.MarkVisibleCells: a square of ViewRange around the
            // cell, trimmed by grid distance and by a ViewMask raycast between points 1.5 units
            // up. Here the cells are only stored, not marked.
            _observedCells = new Dictionary<Pair, Cell>();
            for (int q = column - ViewRange; q <= column + ViewRange; q++)
            {
                for (int r = row - ViewRange; r <= row + ViewRange; r++)
                {
                    cells.TryGetValue(new Pair(q, r), out Cell otherCell);
                    if (otherCell != null && Cell.GetDistance(otherCell) <= ViewRange)
                    {
                        Vector3 thisCellPosition = Cell.transform.position + Vector3.up * 1.5f;
                        Vector3 directionToOtherCell = otherCell.transform.position + Vector3.up * 1.5f - thisCellPosition;
                        if (!Physics.Raycast(thisCellPosition, directionToOtherCell,
                            directionToOtherCell.magnitude, ViewMask))
                        {
                            _observedCells.Add(otherCell.Key, otherCell);
                        }
                    }
                }
            }
        }

        public bool CanSeePlayer()
        {
            foreach (KeyValuePair<Pair, Cell> item in _observedCells)
            {
                // Player number 0 counts as the player; an empty cell yields null, which never
                // equals 0.
                if (item.Value.CurrentUnit?.PlayerNumber == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Marks this enemy as aware, then every unit in myUnits with the same Group. Each entry is
        /// expected to be an EnemyUnit, because the as-cast yields null otherwise and reading Group
        /// would throw.
        /// </summary>
        public void SetGroupAwarenessOfPlayer(List<Unit> myUnits)
        {
            IsAwareOfPlayer = true;
            for (int i = 0; i < myUnits.Count; i++)
            {
                EnemyUnit enemy = myUnits[i] as EnemyUnit;
                if (enemy.Group == Group)
                {
                    enemy.IsAwareOfPlayer = true;
                }
            }
        }

        public override bool IsCellMovableTo(Cell cell)
        {
            // AlwaysTaken cells are rejected first; any other cell is open only when not taken.
            if(cell.AlwaysTaken)
                return false;
            return !cell.IsTaken;
        }

        public override void Move(Cell destinationCell, List<Cell> path, Dictionary<Pair, Cell> cells = null, float speed = 1)
        {
            // Fog subscriptions move from the current cell to destinationCell around base.Move, so
            // only the destination's events drive visibility afterwards.
            Cell.CellDiscovered -= OnCellDiscovered;
            Cell.CellHidden -= OnCellHidden;
            base.Move(destinationCell, path, cells, speed);
            destinationCell.CellDiscovered += OnCellDiscovered;
            destinationCell.CellHidden += OnCellHidden;

            SetObservedCells(cells);
        }

        private void OnCellDiscovered(object sender, System.EventArgs e)
        {
            ShowUnit(true);
        }

        private void OnCellHidden(object sender, System.EventArgs e)
        {
            ShowUnit(false);
        }

        /// <summary>
        /// Fades over 0.5 seconds unless instant. Hidden enemies move to the built-in Ignore
        /// Raycast layer, which default raycasts skip.
        /// </summary>
        public void ShowUnit(bool value, bool instant = false)
        {
            IsVisible = value;
            Fade(value, instant ? 0 : .5f);
            _unitCircle.SetActive(value);
            if (value)
            {
                gameObject.layer = LayerMask.NameToLayer("Enemy");
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            }

            // The shield follows visibility only while the unit is marked as reachable.
            if (IsReachableEnemy)
                _shield.gameObject.SetActive(value);
        }

        protected override void PlayAttackAnimation(bool skipTakingOut = false, bool freezeAfterShot = false)
        {
            base.PlayAttackAnimation();

            // Only Melee and Bite have triggers; any other weapon type logs an error and plays no
            // attack.
            switch (Weapon.Stats.Type)
            {
                case WeaponType.Melee:
                    _animator.SetTrigger("Attack_Hand");
                    Weapon.SpawnAttackEffectPrefab(weaponPlaceInHand);
                    break;
                case WeaponType.Bite:
                    _animator.SetTrigger("Attack_Bite");
                    break;
                default:
                    Debug.LogError("Wrong weapon type!");
                    break;
            }
        }

        protected override void PlayGetHitAnimation()
        {
            _animator.SetTrigger("GetHit");
        }

        protected override void PlayDeathAnimation()
        {
            _animator.SetTrigger("Death");
        }

        protected override IEnumerator MoveThroughCells(List<Cell> path, System.Action onComplete, Dictionary<Pair, Cell> cells = null, float speed = 1)
        {
            // The camera follows while the unit walks through visible cells. The follow check runs
            // before each step and the show-or-hide check after arrival; a path of hidden,
            // visible, visible, hidden starts following at the second cell and stops at the
            // fourth.
            bool isCameraFollowing = false;
            foreach (Cell cell in path)
            {
                if (!isCameraFollowing && cell.IsVisible)
                {
                    FlyCamera.Instance.StartFollowing(this.transform);
                    isCameraFollowing = true;
                }
                else if (isCameraFollowing && !cell.IsVisible)
                {
                    FlyCamera.Instance.StopFollowing();
                    isCameraFollowing = false;
                }

                yield return LookAndMoveTowards(cell.transform.position, speed);

                if (cell.IsVisible && !IsVisible)
                {
                    ShowUnit(true);
                }
                else if (!cell.IsVisible && IsVisible)
                {
                    ShowUnit(false);
                }
            }
            // Stops a follow that is still running when the path ends on a visible cell.
            if (isCameraFollowing)
            {
                FlyCamera.Instance.StopFollowing();
            }

            onComplete();
        }

        public override void Highlight(Dictionary<Pair, Cell> cells = null)
        {
            base.Highlight(null);
            UiController.FloatingUnitStats.Activate(this);
            // Highlighting displays this enemy's line of sight through TbsSquare.
            TbsSquare.MarkObservedCells(_observedCells);
        }

        public override void Dehighlight()
        {
            base.Dehighlight();
            UnmarkObservedCells();
        }

        private void SetEmissionColor(Color color)
        {
            _shieldRenderer.GetPropertyBlock(_shieldPropertyBlock);
            _shieldPropertyBlock.SetColor("EmissionColor", color);
            _shieldRenderer.SetPropertyBlock(_shieldPropertyBlock);
        }

        protected override void StartAttackSequence(IAttackable objectToAttack)
        {
            attackingNow = true;
            Vector3 lookAtPos = new Vector3(objectToAttack.transform.position.x, transform.position.y,
                objectToAttack.transform.position.z);
            transform.LookAt(lookAtPos);

            Vector3 enemyHitPoint = objectToAttack.transform.position + Vector3.up * 1.5f;
            Vector3 playerHitPoint = transform.position + Vector3.up * 1.5f;
            Vector3 directionToEnemy = enemyHitPoint - playerHitPoint;

            Vector3 aimMiddlePoint = directionToEnemy / 3 + playerHitPoint;
            // Building targets use world camera positions, start halfway between the two camera
            // anchors, skip the collision mirroring, and on completion only clear attackingNow.
            if (objectToAttack is BuildingPart)
            {
                Vector3 cameraMove = (_attackCameraPosition.position + _attackCameraPosition2.position) / 2;
                FlyCamera.Instance.StartAttackMove(cameraMove,
                    _attackCameraPosition2.position,
                    aimMiddlePoint, transform, 
                    delegate { PlayAttackAnimation(); },
                    delegate { attackingNow = false; });
                return;
            }
            
            Vector3 cameraAttackPoint = _attackCameraPosition.localPosition;
            Vector3 cameraAttackPoint2 = _attackCameraPosition2.localPosition;
            // An overlap of radius 0.5 at the first camera point mirrors both camera points across
            // the unit's local X axis.
            if (Physics.OverlapSphere(transform.TransformPoint(cameraAttackPoint), 0.5f).Length > 0)
            {
                cameraAttackPoint.x *= -1;
                cameraAttackPoint2.x *= -1;
            }
            
            // Unlike CharacterUnit, completion leaves the grid state untouched and only clears
            // attackingNow.
            System.Action onEndAction = delegate
            {
                attackingNow = false;
            };
            FlyCamera.Instance.StartAttackMove(transform.TransformPoint(cameraAttackPoint), 
                transform.TransformPoint(cameraAttackPoint2),
                aimMiddlePoint, transform, 
                delegate { PlayAttackAnimation(); },
                onEndAction);
        }
    }
}
