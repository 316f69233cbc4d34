/*
 * Runs one turn of a computer-controlled player as a Unity coroutine. For each of its own units in
 * turn, it refreshes that unit's target list, attacks the lowest-HP target already in range, or
 * else paths toward a cell near a target, moves as far as one turn allows, and tries the attack
 * again. It then runs every child Spawner one at a time and ends the turn. Target lists are cached
 * per unit in fields that persist between turns, and destroyed targets are purged from all of
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TbsFramework.Cells;
using TbsFramework.Grid;
using TbsFramework.Grid.GridStates;
using TbsFramework.Units;
using UnityEngine;

namespace TbsFramework.Players
{
    /// <summary>
    /// Naive implementation of AI player - works for maps where all tiles are the same
    /// </summary>
    public class NaiveAiPlayerTutorial : Player
    {
        // This player will use cells to find path and find obstacles
        private CellGrid _cellGrid;
        /// <summary>
        /// Filled on the first call to GetAttackableObjects and kept afterwards.
        /// </summary>
        private List<Unit> _enemyUnits;
        private List<IAttackable> _attackableObjects;
        /// <summary>
        /// Per-unit targets; a unit gains entries only while it is aware of the player.
        /// </summary>
        private Dictionary<Unit, List<IAttackable>> _attackableObjectsForEachUnit;

        public override void Play(CellGrid cellGrid)
        {
            // The AI turn state is set before the coroutine starts, so the grid is already in that
            // state while the AI acts.
            cellGrid.CellGridState = new CellGridStateAiTurn(cellGrid);
            _cellGrid = cellGrid;
            StartCoroutine(Play());
        }

        IEnumerator Play()
        {
            FlyCamera.DoHideUI();
            // Real-time wait, so the one-second pause ignores the time scale.
            yield return new WaitForSecondsRealtime(1);

            List<Unit> myUnits = _cellGrid.Units.FindAll(u => u.PlayerNumber.Equals(PlayerNumber)).ToList();
            bool unitMoved = false;

            for (int i = 0; i < myUnits.Count; i++)
            {
                // Each own unit is handled as an EnemyUnit, whose awareness decides whether it
                // collects targets.
                EnemyUnit myUnit = myUnits[i] as EnemyUnit;

                // Waits frame by frame until the camera is free before acting with each unit.
                while (FlyCamera.IsBlocked)
                {
                    yield return null;
                }

                // The half-second pause runs only after a unit that moved without attacking
                // afterwards.
                if (unitMoved)
                {
                    yield return new WaitForSeconds(0.5f);
                    unitMoved = false;
                }

                if (!myUnit.IsAwareOfPlayer && myUnit.CanSeePlayer())
                {
                    // A unit that newly spots the player makes the whole group aware before
                    // targets are gathered.
                    myUnit.SetGroupAwarenessOfPlayer(myUnits);
                }

                GetAttackableObjects(myUnits, myUnit);

                // The first check attacks from the current cell. Only when that fails are the
                // graph edges rebuilt, a path found, and the attack retried after moving.
                if (!TryAttackLowestHPObject(myUnit, _attackableObjectsForEachUnit[myUnit]))
                {
                    myUnit.SetGraphEdges(_cellGrid.CellsDictionary);
                    List<Cell> shortestPath = FindShortestPath(myUnit, _attackableObjectsForEachUnit[myUnit]);

                    if (shortestPath != null)
                    {
                        // Yielding the nested enumerator makes this coroutine wait until the move
                        // finishes.
                        yield return MoveTowardsDestination(myUnit, shortestPath);
                        unitMoved = true;
                    }

                    if (TryAttackLowestHPObject(myUnit, _attackableObjectsForEachUnit[myUnit]))
                    {
                        // Clearing the flag skips the pause before the next unit once this one has
                        // attacked.
                        unitMoved = false;
                    }
                }
            }

            while (FlyCamera.IsBlocked)
            {
                yield return null;
            }

            List<Spawner> spawners = _cellGrid.GetComponentsInChildren<Spawner>().ToList();
            foreach (Spawner spawner in spawners)
            {
                spawner.SpawnerTurn();
                // Spawners run one after another; each must finish its turn before the next
                // starts.
                while (spawner.SpawnerTurnActive)
                {
                    yield return 0;
                }
            }

            // The turn ends only after all units and spawners are done, and then the UI is shown
            // again.
            _cellGrid.EndTurn();
            FlyCamera.DoShowUI();
        }

        private void GetAttackableObjects(List<Unit> myUnits, Unit myUnit)
        {
            if (_enemyUnits == null || _attackableObjects == null)
            {
                // The enemy list is every grid unit not owned by this player, as of the first
                // call.
                _enemyUnits = _cellGrid.Units.Except(myUnits).ToList();
                _attackableObjects = _cellGrid.AttackableBuildingParts;
                _attackableObjectsForEachUnit = new Dictionary<Unit, List<IAttackable>>();
            }

            if (!_attackableObjectsForEachUnit.ContainsKey(myUnit))
            {
                // Capacity covers every known enemy and building part, the most the list can hold.
                _attackableObjectsForEachUnit[myUnit] = new List<IAttackable>(_enemyUnits.Count + _attackableObjects.Count);
            }

            GetAttackableObjectsFromList(_enemyUnits, myUnit);
            GetAttackableObjectsFromList(_attackableObjects, myUnit);
        }

        /// <summary>
        /// A unit collects targets only while it is aware of the player and the target is
        /// targetable. A target that stops being targetable is dropped again. Destroyed entries are
        /// purged here and from every unit's list.
        /// </summary>
        private void GetAttackableObjectsFromList<T>(List<T> list, Unit myUnit) where T : IAttackable
        {
            for (int i = 0; i < list.Count; i++)
            {
                // A destroyed Unity object compares equal to null here, and so does an entry that
                // is not a UnityEngine.Object at all. Decrementing i keeps the loop on the element
                // that shifted into this index.
                if (list[i] as Object == null)
                {
                    RemoveAttackableObjectFromAllUnits(list[i]);
                    list.RemoveAt(i);
                    i--;
                    continue;
                }

                IAttackable attackableObject = list[i];

                if (!_attackableObjectsForEachUnit[myUnit].Contains(attackableObject) && (myUnit as EnemyUnit).IsAwareOfPlayer && attackableObject.IsTargetable)
                {
                    _attackableObjectsForEachUnit[myUnit].Add(attackableObject);
                }
                else if (_attackableObjectsForEachUnit[myUnit].Contains(attackableObject) && !attackableObject.IsTargetable)
                {
                    _attackableObjectsForEachUnit[myUnit].Remove(attackableObject);
                }
            }
        }

        private void RemoveAttackableObjectFromAllUnits(IAttackable attackableObject)
        {
            foreach (List<IAttackable> list in _attackableObjectsForEachUnit.Values)
            {
                list.Remove(attackableObject);
            }
        }

        private List<Cell> FindShortestPath(Unit myUnit, List<IAttackable> attackableObjects)
        {
            List<Cell> potentialDestinations = new List<Cell>();  // Destinations from where at least one of enemy units can be attacked

            // The weapon range bounds the square scanned around each target for attack positions.
            int unitRange = myUnit.Weapon.Stats.Range;
            potentialDestinations.AddRange(GetPotentialDestinationsToAttack(myUnit, attackableObjects, unitRange));


            // Use Unit.FindPath method to find the shortest path from unit's current position to one of the given destinations
            // If the path cannot be found, it might mean that we are trying to approach our unit too closely - try to find the path once again and 
            // relax the distance from target once again
            List<Cell> shortestPath = FindShortestPath(myUnit, potentialDestinations);

            // When no attack position is reachable, square rings at distances 1 to 4 around every
            // target are tried in order, stopping at the first ring that yields a path. The result
            // stays null if none does.
            for (int distance = 1; shortestPath == null && distance <= 4; distance++)
            {
                potentialDestinations.Clear();
                foreach (IAttackable attackableObject in attackableObjects)
                {
                    potentialDestinations.AddRange(GetCellsInRadius(myUnit, attackableObject.Cell, distance));
                }

                shortestPath = FindShortestPath(myUnit, potentialDestinations);
            }            

            return shortestPath;
        }

        private List<Cell> GetRandomPathNearby(Unit myUnit)
        {
            List<Cell> potentialDestinations = new List<Cell>();

            // Collects movable cells at distance exactly 1 and 2 from the unit, then picks one
            // uniformly. Random.Range with int bounds excludes the upper bound.
            for (int i = 1; i <= 2; i++)
            {
                potentialDestinations.AddRange(GetCellsInRange(myUnit, myUnit.Cell, i));
            }

            if (potentialDestinations.Count > 0)
            {
                return myUnit.FindPath(potentialDestinations[UnityEngine.Random.Range(0, potentialDestinations.Count)]);
            }
            return null;
        }

        private List<Cell> GetCellsInRadius(Unit myUnit, Cell target, int radius)
        {
            int z = (int)target.OffsetCoord.y;
            int x = (int)target.OffsetCoord.x;
            List<Cell> result = new List<Cell>();

            for (int checkedX = x - radius; checkedX <= x + radius; checkedX++)
            {
                for (int checkedZ = z - radius; checkedZ <= z + radius; checkedZ++)
                {
                    // Keeps only the border of the square: radius 1 around (5,5) gives the 8 cells
                    // from (4,4) to (6,6) except the centre, and radius 2 gives 25 − 9 = 16 cells.
                    if (checkedX == x - radius || checkedX == x + radius || checkedZ == z - radius || checkedZ == z + radius)
                    {
                        Pair coord = new Pair(checkedX, checkedZ);
                        if (_cellGrid.CellsDictionary.TryGetValue(coord, out Cell cell) && myUnit.IsCellMovableTo(cell))
                        {
                            result.Add(cell);
                        }
                    }
                }
            }

            return result;
        }

        private List<Cell> GetCellsInRange(Unit myUnit, Cell target, int range)
        {
            int z = (int)target.OffsetCoord.y;
            int x = (int)target.OffsetCoord.x;
            List<Cell> result = new List<Cell>();

            for (int checkedX = x - range; checkedX <= x + range; checkedX++)
            {
                for (int checkedZ = z - range; checkedZ <= z + range; checkedZ++)
                {
                    Pair coord = new Pair(checkedX, checkedZ);
                    // The square is scanned, but only cells whose GetDistance from the unit's own
                    // cell equals range are kept.
                    if (_cellGrid.CellsDictionary.TryGetValue(coord, out Cell cell) && myUnit.IsCellMovableTo(cell) && myUnit.Cell.GetDistance(cell) == range)
                    {
                        result.Add(cell);
                    }
                }
            }

            return result;
        }

        private List<Cell> GetPotentialDestinationsToAttack(Unit myUnit, List<IAttackable> attackableObjects, int radius)
        {
            // Fill potentialDestinations with all cells in unit's attacking range from which it could potentialy attack closest enemy unit
            List<Cell> potentialDestinations = new List<Cell>();
            foreach (IAttackable attackableObject in attackableObjects)
            {
                int attackedX = (int)attackableObject.Cell.OffsetCoord.x;
                int attackedZ = (int)attackableObject.Cell.OffsetCoord.y;

                for (int checkedX = attackedX - radius; checkedX <= attackedX + radius; checkedX++)
                {
                    for (int checkedZ = attackedZ - radius; checkedZ <= attackedZ + radius; checkedZ++)
                    {
                        Pair coord = new Pair(checkedX, checkedZ);
                        // The square only bounds the search; IsAttackable decides whether the
                        // target can actually be hit from that cell. A cell near two targets can
                        // be added twice.
                        if (_cellGrid.CellsDictionary.TryGetValue(coord, out Cell cell) && myUnit.IsCellMovableTo(cell) && myUnit.IsAttackable(cell, attackableObject.Cell, attackableObject.PlayerNumber))
                        {
                            potentialDestinations.Add(cell);
                        }
                    }
                }
            }

            return potentialDestinations;
        }

        // Move to the target such that it is reachable this turn
        private IEnumerator MoveTowardsDestination(Unit unit, List<Cell> shortestPath)
        {
            List<Cell> pathInRange = new List<Cell>();
            float movementUsed = 0f;

            // Walks from the list's end, the first step from the unit, and adds cell costs while
            // the total stays within MovementRangePerPoint. Example: step costs 1, 1, 2 with range
            // 3 keep two cells, since the third would bring the total to 4.
            for (int i = shortestPath.Count - 1; i >= 0; i--)
            {
                Cell cell = shortestPath[i];
                if (movementUsed + cell.MovementCost > unit.MovementRangePerPoint)
                {
                    break;
                }
                movementUsed += cell.MovementCost;
                pathInRange.Add(cell);
            }

            // Restores the destination-first order, so pathInRange[0] is the farthest reachable
            // cell. When even the first step costs more than the range, the unit stays.
            pathInRange.Reverse();
            if (pathInRange.Count == 0)
            {
                yield break;
            }

            // The farthest affordable cell is the move target, with the trimmed path supplied as
            // the route.
            unit.Move(pathInRange[0], pathInRange, _cellGrid.CellsDictionary, 1f);

            // Yields frame by frame until the movement animation completes.
            while (unit.IsMoving)
            {
                yield return 0;
            }
        }

        private List<Cell> FindShortestPath(Unit unit, List<Cell> potentialDestinations)
        {
            List<Cell> shortestPath = null;

            foreach (Cell potentialDestination in potentialDestinations)
            {
                List<Cell> path = unit.FindPath(potentialDestination);                    

                // If one of the potential destination does not have a valid path,
                // skip it and check the other ones
                float sum = path.Sum(c => c.MovementCost);
                // A zero total means an empty path, meaning the cell is unreachable or is the
                // unit's own cell.
                if (sum == 0.0f)
                {
                    continue;
                }

                // If the potential path is not the shortest one, skip it and check the other ones
                if (!(shortestPath == null || (shortestPath != null && sum < shortestPath.Sum(h => h.MovementCost))))
                {
                        continue;
                }
                // Otherwise, use it as the new shortest path so far
                shortestPath = path;                
            }

            return shortestPath;
        }

        private bool TryAttackLowestHPObject(Unit unit, List<IAttackable> attackables)
        {
            List<IAttackable> attackable = new List<IAttackable>();
            foreach (IAttackable attackableObject in attackables)
            {
                // Only targets hittable from the unit's current cell count; this method never
                // moves the unit.
                if (unit.IsAttackable(unit.Cell, attackableObject.Cell, attackableObject.PlayerNumber))
                {
                    attackable.Add(attackableObject);
                }
            }

            if (attackable.Count != 0)
            {
                // OrderBy is stable, so among equal hit points the earliest target in the list is
                // attacked.
                IAttackable attackableObject = attackable.OrderBy((u) => u.HitPoints).First();
                unit.AttackHandler(attackableObject);
                return true;
            }
            return false;
        }
    }
}
