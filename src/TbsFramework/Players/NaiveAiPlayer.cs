/*
 * Runs a computer-controlled turn as a coroutine. It puts the grid into the AI-turn state and
 * spreads player awareness through its units. Then, for each of its units, it attacks a target
 * already in range, or walks toward the cheapest reachable attack position (or a random nearby
 * cell) and tries to attack again. Afterwards it lets every spawner under the grid run its turn,
 * may spawn the front wave from the queued list, returns the camera if anything moved it, and ends
 * the grid's turn. Target lists are cached per unit across turns, and the helpers share the
 * _cameraMoved and _previousUnitMoved flags with the turn loop.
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
    /// AI player that attacks reachable targets, moves its units towards them
    /// and spawns enemy waves
    /// </summary>
    public class NaiveAiPlayer : Player
    {
        [SerializeField] UIController _uiController;

        /// <summary>
        /// Counts the waves not yet spawned; each successful spawn removes the front entry of
        /// _waves, so this drops by one per wave.
        /// </summary>
        [HideInInspector]
        public int WavesLeft
        {
            get
            {
                return _waves.Count;
            }
        }

        CellGrid _cellGrid;
        List<Unit> _enemyUnits;
        List<IAttackable> _attackableObjects;
        /// <summary>
        /// Per unit, the enemies and structures it may target. It is kept across turns and updated
        /// in place by GetAttackableObjectsFromList, so a target added while the unit was aware
        /// stays listed until it is destroyed or stops being targetable.
        /// </summary>
        Dictionary<Unit, List<IAttackable>> _attackableObjectsForEachUnit;
        [SerializeField] private List<Wave> _waves = new List<Wave>();
        [SerializeField] private int _turnsBetweenWaves = 5;

        // Some variables for when this player is starting it's turn
        bool _previousUnitMoved;
        bool _cameraMoved;
        bool _spawnedWave;
        /// <summary>
        /// Counts down by one at the end of each AI turn. A wave spawns when it reaches exactly
        /// zero, and a successful spawn resets it to _turnsBetweenWaves.
        /// </summary>
        int _turnsToSpawnWave;

        // A player is ready to give input
        public override void Play(CellGrid cellGrid)
        {
            // The state is set before the coroutine starts, so the grid is already in AI mode
            // during the one-second delay; the coroutine ends the turn itself through
            // _cellGrid.EndTurn.
            cellGrid.CellGridState = new CellGridStateAiTurn(cellGrid);
            _cellGrid = cellGrid;
            StartCoroutine(Play());
        }


        IEnumerator Play()
        {
            // Saving camera position to return it before Ai's turn is over
            Vector3 savedCameraPosition = FlyCamera.Instance.transform.position;
            _cameraMoved = false;
            // Waiting for one more second for all resolutions of turn to happen
            yield return new WaitForSecondsRealtime(1f);
            // Snapshot of this player's units at turn start. Units spawned later in the turn are
            // not in it, so they neither act this turn nor count toward the empty-list wave check
            // below.
            List<Unit> myUnits = _cellGrid.Units.FindAll(u => u.PlayerNumber.Equals(PlayerNumber)).ToList();

            // Awareness spreads to the whole group when a unit first sees the player or is already
            // aware. A unit that is unaware and cannot see the player changes nothing itself, but
            // another unit's call may make it aware.
            foreach (var unit in myUnits)
            {
                EnemyUnit enemyUnit = unit as EnemyUnit;

                if (!enemyUnit.IsAwareOfPlayer && enemyUnit.CanSeePlayer())
                {
                    enemyUnit.SetGroupAwarenessOfPlayer(myUnits);
                }
                else if(enemyUnit.IsAwareOfPlayer)
                {
                    // Other units in the group has been spotted move in a group
                    enemyUnit.SetGroupAwarenessOfPlayer(myUnits);
                }
            }

            // Units act strictly one after another. Each waits until the camera is free and, if
            // the previous unit's move was visible, half a second more before choosing its action.
            for (int i = 0; i < myUnits.Count; i++)
            {
                // Cast unit to an Enemy unit for abstraction
                EnemyUnit myUnit = myUnits[i] as EnemyUnit;

                // Wait for camera to stop moving
                while(FlyCamera.IsBlocked)
                {
                    yield return null;
                }

                // Wait for 0.5 seconds if camera moved to previous position
                if (_previousUnitMoved)
                {
                    yield return new WaitForSeconds(0.5f);
                    _previousUnitMoved = false;
                }

                // Getting all units and structures in the scene
                GetAttackableObjects(myUnits, myUnit);

                // An attack from the current cell ends this unit's action, so a unit already in
                // range never moves.
                if (TryAttackLowestHPObject(myUnit, _attackableObjectsForEachUnit[myUnit])) continue;

                // Preparation
                myUnit.SetGraphEdges(_cellGrid.CellsDictionary);

                // Main algorithm part.
                // Trying to find path to kill an enemy or a structure
                List<Cell> shortestPath = FindShortestPath(myUnit, _attackableObjectsForEachUnit[myUnit]);
                // A found path is walked at full speed. When neither an attack position nor a ring
                // cell up to radius 4 gives a path, the unit falls back to a random step at half
                // speed.
                if (shortestPath != null)
                {
                    // Enemy unit with enough movement for attack found
                    yield return MoveTowardsDestination(myUnit, shortestPath, 1f);
                }
                else
                {
                    // Enemy unit hasn't found enough movement for an attack
                    // Moving randomly in range 1-2
                    shortestPath = GetRandomPathNearby(myUnit);
                    if (shortestPath != null)
                    {
                        yield return MoveTowardsDestination(myUnit, shortestPath, 0.5f);
                    }
                }

                // Try attacking
                if (TryAttackLowestHPObject(myUnit, _attackableObjectsForEachUnit[myUnit]))
                {
                    // Clearing the flag after a successful attack means the next unit skips the
                    // half-second pause, even if this unit moved visibly.
                    _previousUnitMoved = false;
                }
            }

            // Wait for camera
            while (FlyCamera.IsBlocked)
            {
                yield return null;
            }

            // Resolving side effects for spawner
            List<Spawner> spawners = _cellGrid.GetComponentsInChildren<Spawner>().ToList();
            // Spawners run one at a time. While one is active, the camera is treated as moved so
            // that it is returned at the end of the turn.
            foreach (Spawner spawner in spawners)
            {
                spawner.SpawnerTurn();
                while(spawner.SpawnerTurnActive)
                {
                    _cameraMoved = true;
                    yield return 0;
                }
            }
            
            // Spawn wave
            // Only if no enemies are left or its countdown is zero
            _turnsToSpawnWave--;
            // Example with _turnsBetweenWaves 5: after a spawn the counter is 5, and the following
            // turns take it to 4, 3, 2, 1, 0, so the next wave comes on the fifth turn. An empty
            // unit list triggers a spawn at once. If SpawnWave fails, _spawnedWave stays false,
            // the wave stays queued and the counter is not reset.
            if(myUnits.Count == 0 || _turnsToSpawnWave == 0)
            {
                if(_waves.Count > 0)
                {
                    _spawnedWave = false;
                    yield return SpawnWave(_waves[0]);
                    // Don't count turn if couldn't spawn
                    if(_spawnedWave)
                    {
                        _cameraMoved = true;
                        _waves.RemoveAt(0);
                        _turnsToSpawnWave = _turnsBetweenWaves;
                    }
                }
            }

            // Camera moved - return it
            if(_cameraMoved)
            {
                // EndTurn runs only in the camera's completion callback, so the next player starts
                // after the camera is back at the position saved when this turn began.
                FlyCamera.Instance.MoveTo(savedCameraPosition, false, () => 
                {
                    _cellGrid.EndTurn();
                }, 1f);
            }
            else
            {
                _cellGrid.EndTurn();
            }
        }

        /// <summary>
        /// Spawns one wave only if there are at least as many usable spawn points as units;
        /// otherwise it exits without moving the camera, and _spawnedWave stays false. Each unit
        /// takes the first spawn point not yet used, walks from the spawn position to a random
        /// destination cell of that point, and is added to the grid already aware of the player.
        /// </summary>
        private IEnumerator SpawnWave(Wave wave)
        {
            WaveSpawnPoint[] waveSpawnpoints = wave.WaveSpawnPoints;
            WaveSpawnPoint[] possibleSpawnPlaces = waveSpawnpoints.Where(w => w.CanBeUsed()).ToArray();
            // Could not spawn wave - no need to throw an exception
            if (possibleSpawnPlaces.Length < wave.Units.Length)
            {
                yield break;
            }

            // Saving current cameara position
            // Moving camera towards wave position
            Vector3 savedPosition = FlyCamera.Instance.transform.position;
            // The coroutine waits until the camera stops at the wave's position, so units appear
            // only after it arrives.
            FlyCamera.Instance.MoveTo(wave.CameraPosition.position, false, null, 1f);

            // Waiting for camera to move
            while (FlyCamera.IsBlocked)
            {
                yield return null;
            }

            // For each unit in the wave
            int unitsToSpawn = wave.Units.Length;
            for (int i = 0; i < unitsToSpawn; i++)
            {
                for (int j = 0; j < possibleSpawnPlaces.Length; j++)
                {
                    WaveSpawnPoint spawnPlace = possibleSpawnPlaces[j];
                    // Space in AI territory is not used
                    if (!spawnPlace.IsUsed)
                    {
                        // One of the spawn point's destination cells, chosen uniformly at random.
                        Cell destination = spawnPlace.DestinationCells[Random.Range(0, spawnPlace.DestinationCells.Length)];
                        var go = Instantiate(wave.Units[i], spawnPlace.PlaceToSpawn.position, Quaternion.identity, GameObject.Find("Units").transform);
                        Unit unit = go.GetComponent<Unit>();
                        // The unit's cell is set to its destination before Initialize and before
                        // the walk, so grid logic sees it there while it is still moving.
                        unit.Cell = destination;
                        unit.Initialize(_cellGrid);
                        unit.UiController = _uiController;
                        unit.MoveWithoutGrid(destination, () =>
                        {
                            // Each finished walk decrements the counter; the wait below ends when
                            // all started walks have reported back.
                            unitsToSpawn--;
                        });
                        (unit as EnemyUnit).ShowUnit(false, true);
                        (unit as EnemyUnit).ShowUnit(true, false);
                        // Wait one frame for an object to be straightened on the terrain
                        yield return null;
                        (unit as EnemyUnit).IsAwareOfPlayer = true;
                        _cellGrid.AddUnit(unit);
                        // Marking the point as used makes the inner loop skip it for the remaining
                        // units of this wave.
                        spawnPlace.IsUsed = true;
                        // This unit has its place; the next unit takes the next free one.
                        break;
                    }
                }
            }

            while(unitsToSpawn > 0)
            {
                yield return null;
            }

            // Move back camera after spawning all units
            _spawnedWave = true;
            // The success flag is set before the one-second pause and the camera return; the
            // caller checks it right after this coroutine finishes.
            yield return new WaitForSeconds(1f);
            FlyCamera.Instance.MoveTo(savedPosition, false, null, 1f);
        }

        // Gets all enemy units and structures for unit
        private void GetAttackableObjects(List<Unit> myUnits, Unit myUnit)
        {
            // The enemy and structure lists are built once, on the first call, and reused for
            // every unit and every later turn. Destroyed entries are pruned from them as they are
            // met.
            if (_enemyUnits == null || _attackableObjects == null)
            {
                _enemyUnits = _cellGrid.Units.Except(myUnits).ToList();
                _attackableObjects = _cellGrid.AttackableBuildingParts;
                _attackableObjectsForEachUnit = new Dictionary<Unit, List<IAttackable>>();
            }

            if (!_attackableObjectsForEachUnit.ContainsKey(myUnit))
            {
                // The capacity covers the case where every enemy and every structure becomes a
                // target.
                _attackableObjectsForEachUnit[myUnit] = new List<IAttackable>(_enemyUnits.Count + _attackableObjects.Count);
            }

            GetAttackableObjectsFromList(_enemyUnits, myUnit);
            GetAttackableObjectsFromList(_attackableObjects, myUnit);
        }
        
        // Gets all attackable enemy units and structures from the list into a dictionary
        // for specific unit
        private void GetAttackableObjectsFromList<T>(List<T> list, Unit myUnit) where T : IAttackable
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Check for destroyed unit
                if(list[i] as Object == null)
                {
                    // Unity's Object equality treats a destroyed object as null, so a destroyed
                    // target is dropped from every unit's list and from the shared list. The index
                    // is stepped back so that the element shifted into slot i is not skipped.
                    RemoveAttackableObjectFromAllUnits(list[i]);
                    list.RemoveAt(i);
                    i--;
                    continue;
                }

                // Union of attackable enemy units and structures
                IAttackable attackableObject = list[i];
                // A target is added only while the unit is aware of the player and the target is
                // targetable. It is removed once it stops being targetable, whatever the unit's
                // awareness. The Contains check keeps each target listed once.
                if (!_attackableObjectsForEachUnit[myUnit].Contains(attackableObject) &&
                    (myUnit as EnemyUnit).IsAwareOfPlayer && attackableObject.IsTargetable)
                {
                    _attackableObjectsForEachUnit[myUnit].Add(attackableObject);
                }
                else if(_attackableObjectsForEachUnit[myUnit].Contains(attackableObject) && !attackableObject.IsTargetable)
                {
                    _attackableObjectsForEachUnit[myUnit].Remove(attackableObject);
                }
            }
        }

        // Removes attackable object from all units in case of destroyed unit
        private void RemoveAttackableObjectFromAllUnits(IAttackable attackableObject)
        {
            foreach (List<IAttackable> attackableObjects in _attackableObjectsForEachUnit.Values)
            {
                attackableObjects.Remove(attackableObject);
            }
        }

        // Finds the shortest path by first trying to attack units and stuctures in attack range.
        // Then algorithm is gradually moving away from attackable target
        private List<Cell> FindShortestPath(Unit myUnit, List<IAttackable> attackableObjects)
        {
            List<Cell> potentialDestinations = new List<Cell>();
            // First pass: cells within a square of the weapon range around each target, from which
            // that target could be attacked.
            int attackRange = myUnit.Weapon.Stats.Range;
            potentialDestinations.AddRange(GetPotentialDestinationsToAttack(myUnit, attackableObjects, attackRange));
            List<Cell> shortestPath = FindShortestPath(myUnit, potentialDestinations);

            int radius = 1;
            const int MAX_RADIUS = 4;
            // Fallback passes widen the search to square rings around the targets, at radius 1,
            // then 2, 3 and 4, stopping at the first radius that yields any path. Example: at
            // radius 1 the ring is the eight cells around a target's offset coordinate.
            while (shortestPath == null && radius <= MAX_RADIUS)
            {
                potentialDestinations.Clear();
                foreach (var attackableObject in attackableObjects)
                {
                    potentialDestinations.AddRange(GetCellsInRadius(myUnit, attackableObject.Cell, radius));
                }
                radius++;

                shortestPath = FindShortestPath(myUnit, potentialDestinations);
            }

            return shortestPath;
        }

        /// <summary>
        /// Random wandering: collects movable cells at distance exactly 1 or 2 from the unit and
        /// returns a path to one picked at random, or null when there are none.
        /// </summary>
        private List<Cell> GetRandomPathNearby(Unit myUnit)
        {
            List<Cell> potentialDestinations = new List<Cell>();
            for (int i = 1; i <= 2; i++)
            {
                potentialDestinations.AddRange(GetCellsInRange(myUnit, myUnit.Cell, i));
            }
            return potentialDestinations.Count > 0 ? 
                myUnit.FindPath(potentialDestinations[Random.Range(0, potentialDestinations.Count)])
                : null;
        }

        // Getting in-range cells for target
        private List<Cell> GetCellsInRadius(Unit myUnit, Cell target, int radius)
        {
            int centerY = (int)target.OffsetCoord.y;
            int centerX = (int)target.OffsetCoord.x;
            var result = new List<Cell>();
            for (int x = centerX - radius; x <= centerX + radius; x++)
            {
                for (int y = centerY - radius; y <= centerY + radius; y++)
                {
                    // Only cells on the border of the square are kept, because a cell is skipped
                    // when both x and y are strictly inside. For example, radius 2 gives the 16
                    // edge cells of the 5 by 5 square.
                    bool xInside = x != centerX - radius && x != centerX + radius;
                    bool yInside = y != centerY - radius && y != centerY + radius;
                    if (xInside && yInside) continue;
                    Pair p = new Pair(x, y);
                    if (_cellGrid.CellsDictionary.TryGetValue(p, out Cell c) && myUnit.IsCellMovableTo(c))
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        private List<Cell> GetCellsInRange(Unit myUnit, Cell target, int range)
        {
            int centerY = (int)target.OffsetCoord.y;
            int centerX = (int)target.OffsetCoord.x;
            var result = new List<Cell>();
            for (int x = centerX - range; x <= centerX + range; x++)
            {
                for (int y = centerY - range; y <= centerY + range; y++)
                {
                    // GetDistance is measured from the unit's own cell, which is also the target
                    // in the only call, so each range value adds one distance band.
                    if (_cellGrid.CellsDictionary.TryGetValue(new Pair(x, y), out Cell cell) 
                        && myUnit.IsCellMovableTo(cell) && myUnit.Cell.GetDistance(cell) == range)
                    {
                        result.Add(cell);
                    }
                }
            }
            return result;
        }

        private List<Cell> GetPotentialDestinationsToAttack(Unit myUnit,
            List<IAttackable> attackableObjects, int radius)
        {
            var potentialDestinations = new List<Cell>();
            foreach (var attackableObject in attackableObjects)
            {
                int objectX = (int)attackableObject.Cell.OffsetCoord.x;
                int objectY = (int)attackableObject.Cell.OffsetCoord.y;
                for (int x = objectX - radius; x <= objectX + radius; x++)
                {
                    for (int y = objectY - radius; y <= objectY + radius; y++)
                    {
                        Pair p = new Pair(x, y);
                        // A cell qualifies if the unit can move there and IsAttackable says the
                        // target's cell can be hit from it; the square only limits which cells are
                        // tested. A cell near several targets is added once per target.
                        if (_cellGrid.CellsDictionary.TryGetValue(p, out Cell c) 
                            && myUnit.IsCellMovableTo(c) && myUnit.IsAttackable(c, attackableObject.Cell, attackableObject.PlayerNumber))
                        {
                            potentialDestinations.Add(c);
                        }
                    }
                }
            }
            return potentialDestinations;
        }

        private IEnumerator MoveTowardsDestination(Unit unit, List<Cell> shortestPath, float speed)
        {
            // Get max range of player
            List<Cell> listOfShortestPath = new List<Cell>();
            float distance = 0f;
            // Walks the path from its last element toward the first, adding MovementCost while the
            // total stays within MovementRangePerPoint, then reverses the taken cells back into
            // path order. Example with range 3 and costs 1, 1, 2 from the end: 1 and 1 are taken
            // (total 2), then 2 would make 4, so the loop stops.
            for (int i = shortestPath.Count - 1; i >= 0; i--)
            {
                Cell cell = shortestPath[i];
                if (distance + cell.MovementCost <= unit.MovementRangePerPoint)
                {
                    distance += cell.MovementCost;
                    listOfShortestPath.Add(cell);
                }
                else
                {
                    break;
                }
            }

            // Revert list
            listOfShortestPath.Reverse();
            // An empty path (an unreachable cell, or a first step beyond the range) moves nothing.
            if (listOfShortestPath.Count == 0)
            {
                yield break;
            }

            // Camera moved and unit moved complete.
            bool noVisibleCells = true;
            // If no cell on the trimmed path is visible, the move runs at speed 0 and neither
            // camera flag is set, so it adds no pause and no camera return.
            for (int i = 0; i < listOfShortestPath.Count; i++)
            {
                if (listOfShortestPath[i].IsVisible)
                {
                    noVisibleCells = false;
                    break;
                }
            }
            if(noVisibleCells)
            {
                speed = 0f;
            }
            else
            {
                _cameraMoved = true;
                _previousUnitMoved = true;
            }

            // The first cell of the trimmed path is passed as the move's destination, and the
            // coroutine waits until the unit stops moving.
            unit.Move(listOfShortestPath[0], listOfShortestPath, _cellGrid.CellsDictionary, speed);
            while (unit.IsMoving)
            {
                yield return 0;
            }
        }

        /// <summary>
        /// Returns the path with the lowest summed MovementCost among the destinations, or null
        /// when nothing qualifies. Paths costing 0, such as empty ones, are skipped, and on a tie
        /// the earlier destination wins.
        /// </summary>
        private List<Cell> FindShortestPath(Unit unit, List<Cell> potentialDestinations)
        {
            List<Cell> shortestPath = null;
            foreach (var destination in potentialDestinations)
            {
                List<Cell> path = unit.FindPath(destination);
                float pathCostSum = path.Sum(c => c.MovementCost);
                if (pathCostSum == 0) continue;
                if (shortestPath != null)
                {
                    if (pathCostSum >= shortestPath.Sum(c => c.MovementCost)) continue;
                }
                shortestPath = path;
            }
            return shortestPath;
        }

        /// <summary>
        /// Only targets attackable from the unit's current cell count. Of those, the one with the
        /// fewest hit points is attacked; OrderBy is stable, so ties go to the earliest in the
        /// list. Any attack marks the camera as moved.
        /// </summary>
        private bool TryAttackLowestHPObject(Unit unit, List<IAttackable> attackables)
        {
            List<IAttackable> realAttackables = new List<IAttackable>();
            foreach (var attackable in attackables)
            {
                if (unit.IsAttackable(unit.Cell, attackable.Cell, attackable.PlayerNumber))
                {
                    realAttackables.Add(attackable);
                }
            }
            if (realAttackables.Count != 0)
            {
                IAttackable unitWithLowestHp = realAttackables.OrderBy(u => u.HitPoints).First();
                unit.AttackHandler(unitWithLowestHp);
                _cameraMoved = true;
                return true;
            }
            return false;
        }
    }
}
