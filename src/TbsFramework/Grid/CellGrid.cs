/*
 * Builds the board for a level from the scene hierarchy, tracks its players, cells and units, and
 * judges whether a mission is won or lost and how many stars it earns. Start raises LevelLoading,
 * runs Initialize to collect players, cells, attackable buildings and generated units, raises
 * LevelLoadingDone, and then waits for SceneFader.LevelFadedIn to call StartGame. Input events
 * from cells and units are forwarded to whatever CellGridState is current, so the grid's behaviour
 * changes by swapping that state through the CellGridState property. EndTurn hands the turn around
 * the players in number order. IsGameEnded and EndGame read the condition properties, and
 * OnGameEnded turns the result into a star rating saved in PlayerPrefs.
 */
namespace TbsFramework.Grid
{
    using System.Collections.Generic;
    using System.Linq;
    using Cells;
    using Players;
    using Units;
    using Grid.UnitGenerators;
    using TbsFramework.Grid.GridStates;
    using UnityEngine;
    using System;
    using UnityEngine.SceneManagement;

    /// The main Cell grid class
    /// Keeps track of all game cells and units on the board
    public class CellGrid : MonoBehaviour
    {
        /// <summary>
        /// Backing field for the CellGridState property; assign through the property so that exit
        /// and enter hooks, the change event and the camera notification all run.
        /// </summary>
        private CellGridState _cellGridState;


        /// Current player number (0 or 1 for 2 player game)
        public int CurrentPlayerNumber;

        /// Reference to a UIController to update user interface elements and access other UI scripts
        public UIController UiController;

        /// Reference to a parent object storing all possible players
        public Transform PlayersParent;

        /// Dictionary storing a mapping between integer pair of coordinates to a matching cell
        /// Used by path finding script
        public Dictionary<Pair, Cell> CellsDictionary;

        /// <summary>
        /// Flags that switch each main win condition on or off in IsGameEnded; _collectLoots has no
        /// flag and is always checked, with a target of 0 met as soon as the collected sum is 0 or
        /// more.
        /// </summary>
        [Header("Main game end conditions")]
        [SerializeField]
        private bool _killAllEnemiesCondition = true;
        [SerializeField]
        private bool _destroyAllSpawnersCondition = true;
        [SerializeField]
        private bool _reachEndPointCondition = true;
        [SerializeField]
        private bool _defendBuildingsCondition = true;
        [SerializeField]
        private bool _clearWavesCondition = true;
        [SerializeField]
        private int _collectLoots = 0;
        /// <summary>
        /// Filled in Initialize with attackable buildings only, so BuildingsLeft and the building
        /// defence checks never see non-attackable ones.
        /// </summary>
        private List<Building> _buildings = new List<Building>();
        /// <summary>
        /// Filled only through AddSpawner; an empty list makes AreSpawnersDestroyed true.
        /// </summary>
        private List<Spawner> _spawners = new List<Spawner>();

        /// <summary>
        /// Stars granted for any win before bonus goals are added; RateMission clamps the total to
        /// 3.
        /// </summary>
        [Space]
        [SerializeField]
        private int baseStarsCount = 1;

        /// <summary>
        /// A threshold of 0 or a false flag turns that bonus check off in PlusOneStarPassed and
        /// PlusTwoStarsPassed.
        /// </summary>
        [Space]
        [Header("+1 star game end conditions")]
        [SerializeField]
        private int _plusOneStar_SurviveMoreUnits;
        [SerializeField]
        private int _plusOneStar_CollectMoreLoots;
        [SerializeField]
        private bool _plusOneStar_DefendAllBuildingsCondition;

        [Header("+2 star game end conditions")]
        [SerializeField]
        private int _plusTwoStars_SurviveMoreUnits;
        [SerializeField]
        private int _plusTwoStars_CollectMoreLoots;
        [SerializeField]
        private bool _plusTwoStars_DefendAllBuildingsCondition;


        /// Game state
        /// When changed, the new game state is entered
        public CellGridState CellGridState
        {
            get
            {
                return _cellGridState;
            }
            set
            {
                // The old state is exited before the new one is entered, so its cleanup runs
                // before the new state's setup; on the first assignment there is nothing to exit.
                if (_cellGridState != null)
                {
                    _cellGridState.OnStateExit();
                }
                _cellGridState = value;
                // The value must not be null, because OnStateEnter is called on it straight away.
                _cellGridState.OnStateEnter();
                if (CellGridStateChanged != null)
                {
                    CellGridStateChanged(this, new CellGridStateChangedEventArgs(_cellGridState));
                }

                // The camera is told after listeners of CellGridStateChanged, and this call is
                // made on every state change.
                FlyCamera.Instance.OnCellGridChanged(_cellGridState);
            }
        }

        /// Property for accessing number of players
        public int NumberOfPlayers { get; private set; }

        /// Property for accessing a player reference
        public Player CurrentPlayer
        {
            get
            {
                // Returns null when no player carries CurrentPlayerNumber.
                return Players.Find(p => p.PlayerNumber.Equals(CurrentPlayerNumber));
            }
        }

        /// Collection of all players
        public List<Player> Players { get; private set; }

        /// Collection of all cells
        public List<Cell> Cells { get; private set; }

        /// Collection of all units
        public List<Unit> Units { get; private set; }

        /// Collection of all attackable parts of the buildings on the board
        public List<IAttackable> AttackableBuildingParts { get; private set; }

        /// Main game end condition
        public bool IsEndPointReached
        {
            get
            {
                // Counts player 0's units, and then how many of them stand on a cell that is not
                // an end point.
                var teamUnitCount = this.Units.Where(unit => unit.PlayerNumber == 0).ToList().Count();
                var unitsOffEndPointCount = this.Units.Where(unit => unit.PlayerNumber == 0).ToList().Where(unit => !unit.Cell.IsEndPoint).Count();

                // True only when the team still has units and none is off an end point; for
                // example, 3 units with 2 on end points gives 1 off, so the result is false, and a
                // team with no units is never counted as having arrived.
                return teamUnitCount > 0 && unitsOffEndPointCount == 0;
            }
        }

        public int BaseStarsCount { get { return baseStarsCount; } }

        public bool KillAllEnemiesCondition
        {
            get
            {
                return _killAllEnemiesCondition;
            }
            set
            {
                _killAllEnemiesCondition = value;
                // Setting true also activates the goal in the win conditions panel; setting false
                // changes only the field and deactivates nothing.
                if (value)
                {
                    UiController.WinConditionsPanelController.ActivateGoal(GarlaNo.WinConditions.KillAllEnemies);
                }
            }
        }
        public bool DestroyAllSpawnersCondition
        {
            get
            {
                return _destroyAllSpawnersCondition;
            }
        }
        public bool ReachEndPointCondition
        {
            get
            {
                return _reachEndPointCondition;
            }
        }
        public bool DefendBuildingsCondition
        {
            get
            {
                return _defendBuildingsCondition;
            }
        }
        public float CollectLoots
        {
            get
            {
                // Returns the integer loot target widened to float.
                return _collectLoots;
            }
        }
        public bool ClearWavesCondition
        {
            get
            {
                return _clearWavesCondition;
            }
        }

        /// Main and +1 star game end conditions

        public bool AreEnemiesKilled
        {
            get
            {
                // Enemies are all units owned by player 1; removal from Units happens in
                // OnUnitDestroyed.
                return Units.Where(unit => unit.PlayerNumber == 1).ToList().Count == 0;
            }
        }
        public bool AreSpawnersDestroyed
        {
            get
            {
                // Uses each spawner's IsDestroyed, while SpawnersLeft counts spawners with units
                // inside, so the two can disagree.
                return _spawners.Where(spawner => !spawner.IsDestroyed).ToList().Count == 0;
            }
        }
        public bool AreLootsCollected
        {
            get
            {
                return CollectedLoots >= _collectLoots;
            }
        }
        public bool AreBuildingsSaved
        {
            get
            {
                // True while at least one attackable building still has hit points above 0.
                return BuildingsLeft > 0;
            }
        }
        public bool AreWavesCleared
        {
            get
            {
                // Waves only count as cleared once no waves remain and every player 1 unit is also
                // gone.
                return WavesLeft == 0 && AreEnemiesKilled;
            }
        }
        public bool CanUnitsCarryRequiredLoot
        {
            get
            {
                int teamLootCapacity = 0;
                // Sums LootCapacity over player 0's units; for example, a target of 5 with two
                // units of capacity 2 gives 4, so this is false and IsGameEnded reports the game
                // over.
                Units.Where(unit => unit.PlayerNumber == 0).ToList().ForEach(unit => teamLootCapacity += unit.LootCapacity);

                return _collectLoots <= teamLootCapacity;
            }
        }

        /// UI game end conditions

        public int EnemiesLeft
        {
            get
            {
                return Units.Where(unit => unit.PlayerNumber == 1).ToList().Count;
            }
        }
        public int SpawnersLeft
        {
            get
            {
                // Counts spawners that still hold units, not spawners that are not yet destroyed.
                return _spawners.Where(spawner => spawner.UnitInsideCount > 0).ToList().Count;
            }
        }
        public int LootsLeft
        {
            get
            {
                // Floored at zero, so collecting 7 against a target of 5 shows 0 rather than -2.
                return Mathf.Max(_collectLoots - CollectedLoots, 0);
            }
        }
        public int BuildingsLeft
        {
            get
            {
                return _buildings.Where(building => building.HitPoints > 0).Count();
            }
        }
        public int WavesLeft
        {
            get
            {
                // Reads the second entry of Players, which must exist and be a NaiveAiPlayer for
                // this to return a value.
                return (Players[1] as NaiveAiPlayer).WavesLeft;
            }
        }



        /// Plus one star game end conditions

        public int PlusOneStar_SurviveMoreUnits
        {
            get
            {
                return _plusOneStar_SurviveMoreUnits;
            }
        }
        public int PlusOneStar_CollectMoreLoots
        {
            get
            {
                return _plusOneStar_CollectMoreLoots;
            }
        }
        public bool PlusOneStar_DefendAllBuildingsCondition
        {
            get
            {
                return _plusOneStar_DefendAllBuildingsCondition;
            }
        }
        public bool PlusOneStar_AreMoreUnitsAlive
        {
            get
            {
                // Met when player 0 has at least the threshold of units left; a threshold of 0 is
                // always met.
                return Units.Where(unit => unit.PlayerNumber == 0).ToList().Count >= _plusOneStar_SurviveMoreUnits;
            }
        }
        public bool PlusOneStar_AreMoreLootsCollected
        {
            get
            {
                return CollectedLoots >= _plusOneStar_CollectMoreLoots;
            }
        }
        public bool PlusOneStar_AreAllBuildingsDefended
        {
            get
            {
                // Passes when no building sits at exactly 0 hit points, so an empty building list
                // passes.
                return _buildings.Where(building => building.HitPoints == 0).Count() == 0;
            }
        }
        public int PlusOneStar_LootsLeft
        {
            get
            {
                return Mathf.Max(_plusOneStar_CollectMoreLoots - CollectedLoots, 0);
            }
        }


        /// Plus two star game end conditions

        public int PlusTwoStars_SurviveMoreUnits
        {
            get
            {
                return _plusTwoStars_SurviveMoreUnits;
            }
        }
        public int PlusTwoStars_CollectMoreLoots
        {
            get
            {
                return _plusTwoStars_CollectMoreLoots;
            }
        }
        public bool PlusTwoStars_DefendAllBuildingsCondition
        {
            get
            {
                return _plusTwoStars_DefendAllBuildingsCondition;
            }
        }
        public bool PlusTwoStars_AreMoreUnitsAlive
        {
            get
            {
                return Units.Where(unit => unit.PlayerNumber == 0).ToList().Count >= _plusTwoStars_SurviveMoreUnits;
            }
        }
        public bool PlusTwoStars_AreMoreLootsCollected
        {
            get
            {
                return CollectedLoots >= _plusTwoStars_CollectMoreLoots;
            }
        }
        public bool PlusTwoStars_AreAllBuildingsDefended
        {
            get
            {
                return _buildings.Where(building => building.HitPoints == 0).Count() == 0;
            }
        }
        public int PlusTwoStars_LootsLeft
        {
            get
            {
                return Mathf.Max(_plusTwoStars_CollectMoreLoots - CollectedLoots, 0);
            }
        }
        public bool ArePlusOneStarGoalsActive
        {
            get
            {
                // A bonus tier counts as active when any of its thresholds is non-zero or its
                // building flag is set.
                return PlusOneStar_SurviveMoreUnits != 0 ||
                    PlusOneStar_CollectMoreLoots != 0 ||
                    PlusOneStar_DefendAllBuildingsCondition;
            }
        }
        public bool ArePlusTwoStarsGoalsActive
        {
            get
            {
                return PlusTwoStars_SurviveMoreUnits != 0 ||
                    PlusTwoStars_CollectMoreLoots != 0 ||
                    PlusTwoStars_DefendAllBuildingsCondition;
            }
        }


        /// Event fired when level loading starts
        public event EventHandler LevelLoading;

        /// Event fired when level has completed loading
        public event EventHandler LevelLoadingDone;

        /// Event fired when the game starts
        public event EventHandler GameStarted;
    
        /// Event fired when the game ends
        public event EventHandler GameEnded;

        /// Event fired when the turn ends
        public event EventHandler TurnEnded;

        /// Event fired when a new unit has been added to the game
        public event EventHandler<UnitCreatedEventArgs> UnitAdded;

        /// Event fired when a new cell grid state has been entered
        public event EventHandler CellGridStateChanged;

        /// <summary>
        /// Carries the winning player number; OnGameEnded treats 0 as a win for the human side.
        /// </summary>
        public class GameEndedEventArgs : EventArgs
        {
            public int WinnerNumber;

            public GameEndedEventArgs(int winnerNumber)
            {
                this.WinnerNumber = winnerNumber;
            }
        }

        // Registers a spawner on the grid
        public void AddSpawner(Spawner spawner)
        {
            // Spawners are not checked for duplicates, so adding one twice makes it count twice.
            _spawners.Add(spawner);
        }

        private void Start()
        {
            // Listeners are told before Initialize runs, so they cannot yet read Players, Cells or
            // Units.
            if (LevelLoading != null)
            {
                LevelLoading(this, new EventArgs());
            }
            Initialize();

            if (LevelLoadingDone != null)
            {
                LevelLoadingDone(this, new EventArgs());
            }
            // The game itself only starts once the scene fade-in finishes, not at the end of
            // Start.
            SceneFader.LevelFadedIn += StartGame;
        }

        private void OnDestroy()
        {
            // LevelFadedIn is reached through the SceneFader type, so without this unsubscribe it
            // would keep a reference to this grid and call StartGame on it after the grid is
            // destroyed.
            SceneFader.LevelFadedIn -= StartGame;
        }

        // Initializes the grid by finding all Cells and Players
        private void Initialize()
        {
            this.Players = new List<Player>();
            // Only direct children of PlayersParent are scanned, and a child without a Player
            // component is logged and skipped.
            for (var i = 0; i < PlayersParent.childCount; i++)
            {
                var player = PlayersParent.GetChild(i).GetComponent<Player>();
                if (player != null)
                {
                    this.Players.Add(player);
                }
                else
                {
                    Debug.LogError("Invalid object in Players Parent game object");
                }
            }

            // EndTurn uses this count as the modulus when advancing turns, so at least one player
            // is required.
            this.NumberOfPlayers = this.Players.Count;

            this.Cells = new List<Cell>();
            CellsDictionary = new Dictionary<Pair, Cell>();
            AttackableBuildingParts = new List<IAttackable>();

            // Each direct child is either a cell, which is recorded and then skipped, or a
            // possible building whose own direct children are scanned for further cells one level
            // deep.
            for (var i = 0; i < this.transform.childCount; i++)
            {
                var cell = this.transform.GetChild(i).GetComponent<Cell>();
                if (cell != null)
                {
                    this.Cells.Add(cell);

                    // Square cells get the UI controller before they are placed in the dictionary.
                    if (cell is TbsSquare)
                    {
                        (cell as TbsSquare).Initialize(UiController);
                    }
                    try
                    {
                        // Offset coordinates are truncated to ints for the key; a second cell with
                        // the same key makes Add throw, and the catch logs it with the cell as
                        // context while the cell stays in Cells and the first cell keeps the
                        // dictionary slot.
                        CellsDictionary.Add(new Pair((int)cell.OffsetCoord.x, (int)cell.OffsetCoord.y), cell);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.Message ?? "", cell);
                    }
                    continue;
                }

                var building = this.transform.GetChild(i).GetComponent<Building>();
                // Only attackable buildings contribute their parts to AttackableBuildingParts and
                // count toward the building conditions.
                if (building != null && building.IsAttackable)
                {
                    AttackableBuildingParts.AddRange(building.BuildingParts);
                    _buildings.Add(building);
                }

                // Runs for every non-cell child, building or not, so cells nested under any
                // container object are also collected.
                foreach (Transform childCell in transform.GetChild(i).transform)
                {
                    var childCellComponent = childCell.GetComponent<Cell>();
                    if (childCellComponent != null)
                    {
                        this.Cells.Add(childCellComponent);

                        if (childCellComponent is TbsSquare)
                        {
                            (childCellComponent as TbsSquare).Initialize(UiController);
                        }

                        try
                        {
                            CellsDictionary.Add(new Pair((int)childCellComponent.OffsetCoord.x, (int)childCellComponent.OffsetCoord.y), childCellComponent);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(e.Message ?? "", childCellComponent);
                        }
                    }
                }

            }

            // Neighbours are computed only after the whole cell list is built, so every cell
            // searches the complete board.
            foreach (var cell in this.Cells)
            {
                cell.CellClicked += OnCellClicked;
                cell.CellHighlighted += OnCellHighlighted;
                cell.CellDehighlighted += OnCellDehighlighted;
                cell.GetComponent<Cell>().GetNeighbours(this.Cells);
            }
            this.Units = new List<Unit>();
            // The unit generator must sit on the same game object; without one the level starts
            // with no units, and IsGameEnded then reports the game over at once.
            var unitGenerator = GetComponent<IUnitGenerator>();
            if (unitGenerator != null)
            {
                var units = unitGenerator.SpawnUnits(this);
                foreach (var unit in units)
                {
                    this.AddUnit(unit);
                }
            }
            else
            {
                Debug.LogError("No IUnitGenerator script attached to cell grid");
            }

            // The first state is set after units exist, since state hooks may read them.
            this.CellGridState = new CellGridStateActionPending(this);

            // Subscribed here rather than in Start, so it is added once per Initialize.
            GameEnded += OnGameEnded;
        }
   
        private void OnCellDehighlighted(object sender, EventArgs e)
        {
            // The sender is cast to Cell, and the current state decides what highlighting means.
            this.CellGridState.OnCellDeselected(sender as Cell);
        }
    
        private void OnCellHighlighted(object sender, EventArgs e)
        {
            this.CellGridState.OnCellSelected(sender as Cell);
        }
        private void OnCellClicked(object sender, EventArgs e)
        {
            this.CellGridState.OnCellClicked(sender as Cell);
        }

        private void OnUnitClicked(object sender, EventArgs e)
        {
            // Unit input is handled like cell input: the current state gets the event, with the
            // sender cast to Unit.
            this.CellGridState.OnUnitClicked(sender as Unit);
        }
        private void OnUnitHighlighted(object sender, EventArgs e)
        {
            this.CellGridState.OnUnitHighlighted(sender as Unit);
        }

        private void OnUnitDehighlighted(object sender, EventArgs e)
        {
            this.CellGridState.OnUnitDehighlighted(sender as Unit);
        }

        // Deletes a unit once it's been destroyed
        private void OnUnitDestroyed(object sender, AttackEventArgs e)
        {
            // Removing the unit here is what lowers EnemiesLeft, the survival counts and the loot
            // sums.
            this.Units.Remove(sender as Unit);
        }
        private void OnUnitAttacked(object sender, AttackEventArgs e)
        {
            // When an enemy is attacked, every unit of its owner, itself included, is passed to
            // SetGroupAwarenessOfPlayer.
            if (sender is EnemyUnit)
            {
                var enemyUnit = sender as EnemyUnit;
                enemyUnit.SetGroupAwarenessOfPlayer(Units.Where(unit => unit.PlayerNumber == enemyUnit.PlayerNumber).ToList());
            }
        }
        private void OnUnitMoved(object sender, MovementEventArgs e)
        {
        }

        // Defines the actions that are taken once the game is over
        private void OnGameEnded(object sender, EventArgs e)
        {
            // The event args must be GameEndedEventArgs; a winner number of 0 counts as a player
            // win.
            bool playerWin = (e as GameEndedEventArgs).WinnerNumber == 0;
            int rate = RateMission(playerWin);
            // The end panel is shown on a loss too, with a rating of 0.
            UiController.GameEndPanelController.ShowGameEndPanel(rate);

            if (playerWin)
            {
                // Scene build indices 1 to 4 map to mission save keys; any other index shows the
                // panel but saves nothing.
                if (SceneManager.GetActiveScene().buildIndex == 1)
                {
                    SaveAndUnlockNextMission("Mission_1_passed", rate, "Mission_2_passed");
                }
                if (SceneManager.GetActiveScene().buildIndex == 2)
                {
                    SaveAndUnlockNextMission("Mission_2_passed", rate, "Mission_3_passed");
                }
                if (SceneManager.GetActiveScene().buildIndex == 3)
                {
                    SaveAndUnlockNextMission("Mission_3_passed", rate, "Mission_4_passed");
                }
                if (SceneManager.GetActiveScene().buildIndex == 4)
                {
                    // The last mapped mission passes no next key, so nothing further is unlocked.
                    SaveAndUnlockNextMission("Mission_4_passed", rate);
                }
            }
        }

        private void SaveAndUnlockNextMission(string currentMissionSaveName, int rate, string nextMissionSaveName = "")
        {
            // Keeps the best rating: for example, a stored 2 and a new 1 leaves 2, while a new 3
            // overwrites it.
            if (!PlayerPrefs.HasKey(currentMissionSaveName) ||
                PlayerPrefs.GetInt(currentMissionSaveName, -1) <= rate)
            {
                PlayerPrefs.SetInt(currentMissionSaveName, rate);
            }

            if (nextMissionSaveName != "")
            {
                // GetInt returns -1 for a missing key here, so a next mission is unlocked at 0
                // stars only when it is absent or stored as -1, and an earned rating is never
                // reset.
                if (PlayerPrefs.GetInt(nextMissionSaveName, -1) == -1 || !PlayerPrefs.HasKey(nextMissionSaveName))
                {
                    PlayerPrefs.SetInt(nextMissionSaveName, 0);
                }
            }
            // Writes the preferences out straight away rather than waiting for the application to
            // quit.
            PlayerPrefs.Save();
        }

        private int RateMission(bool playerWin)
        {
            // A loss always rates 0 stars, whatever the bonus goals are.
            var starsEarned = 0;
            if (!playerWin)
            {
                return starsEarned;
            }
            starsEarned = BaseStarsCount;

            // The two-star check is only reached when the one-star goals pass; for example, a base
            // of 1 with both tiers passed gives 3, and a base of 2 with both tiers gives 4,
            // clamped to 3.
            if (PlusOneStarPassed())
            {
                starsEarned++;
                if (PlusTwoStarsPassed())
                {
                    starsEarned++;
                }
            }
            starsEarned = Mathf.Clamp(starsEarned, 0, 3);
            return starsEarned;
        }

        bool PlusOneStarPassed()
        {
            // Each goal is skipped when its threshold is 0 or its flag is off, so with every +1
            // goal unset this returns true and the star is still granted.
            if (_plusOneStar_SurviveMoreUnits != 0 && !PlusOneStar_AreMoreUnitsAlive)
            {
                return false;
            }

            if (_plusOneStar_DefendAllBuildingsCondition && !PlusOneStar_AreAllBuildingsDefended)
            {
                return false;
            }

            if (_plusOneStar_CollectMoreLoots != 0 && !PlusOneStar_AreMoreLootsCollected)
            {
                return false;
            }
            return true;
        }
        bool PlusTwoStarsPassed()
        {
            // Same checks as PlusOneStarPassed, applied to the +2 thresholds and flag.
            if (_plusTwoStars_SurviveMoreUnits != 0 && !PlusTwoStars_AreMoreUnitsAlive)
            {
                return false;
            }

            if (_plusTwoStars_DefendAllBuildingsCondition && !PlusTwoStars_AreAllBuildingsDefended)
            {
                return false;
            }

            if (_plusTwoStars_CollectMoreLoots != 0 && !PlusTwoStars_AreMoreLootsCollected)
            {
                return false;
            }
            return true;
        }

        /// Ends the current game
        public void EndGame()
        {
            // unitCount is the number of units player 0 has left; the Select does not remove any
            // of them.
            var unitCount = this.Units.Where(unit => unit.PlayerNumber == 0).Select(unit => unit.IsInteractable).ToList().Count();
            // Player 1 wins when the team has no units, all defended buildings have fallen, or the
            // team cannot carry the loot target; in every other case player 0 wins.
            if (unitCount == 0 || (DefendBuildingsCondition && BuildingsLeft == 0) || !CanUnitsCarryRequiredLoot)
            {
                // Nothing is raised when there are no subscribers, although Initialize always adds
                // OnGameEnded.
                if (GameEnded != null)
                {
                    GameEnded(this, new GameEndedEventArgs(1));
                }
            }
            else
            {
                if (GameEnded != null)
                {
                    GameEnded(this, new GameEndedEventArgs(0));
                }
            }
        }

        public int CollectedLoots
        {
            get
            {
                var collectedLoots = 0;
                // Sums the Loot carried by player 0's units, so loot held by a unit is lost from
                // the total once the unit is removed.
                Units.Where(unit => unit.PlayerNumber == 0).ToList().ForEach(u => collectedLoots += u.Loot);
                return collectedLoots;
            }
        }

        /// Checks if the current game has finished
        public bool IsGameEnded()
        {
            // The panel is refreshed before any early return, so it shows current progress on
            // every check.
            UiController.WinConditionsPanelController.Refresh();

            var unitCount = this.Units.Where(unit => unit.PlayerNumber == 0).Select(unit => unit.IsInteractable).ToList().Count();
            // The loss checks run first and report the game as ended before any win condition is
            // looked at.
            if (unitCount == 0)
            {
                return true;
            }

            if (!CanUnitsCarryRequiredLoot)
            {
                return true;
            }

            // Main game end conditions
            if (_killAllEnemiesCondition && !AreEnemiesKilled)
            {
                return false;
            }
            if (_destroyAllSpawnersCondition && !AreSpawnersDestroyed)
            {
                return false;
            }
            if (!AreLootsCollected)
            {
                return false;
            }
            if (_reachEndPointCondition && !IsEndPointReached)
            {
                return false;
            }
            // A failed building defence ends the game, but this is only reached after the kill,
            // spawner, loot and end-point checks have passed.
            if (DefendBuildingsCondition && BuildingsLeft == 0)
            {
                return true;
            }
            if (ClearWavesCondition && !AreWavesCleared)
            {
                return false;
            }

            return true;
        }

        /// Sets the current selected unit
        public void SetUnitSelected(Unit unit)
        {
            // Clears the selection on every character unit first, so at most one is selected
            // afterwards.
            for (var i = 0; i < this.Units.Count; i++)
            {
                if (this.Units[i] is CharacterUnit)
                {
                    (this.Units[i] as CharacterUnit).IsSelected = false;
                }
            }
            // A null unit or a non-character unit leaves every unit deselected and
            // UiController.SelectedUnit unchanged.
            if (unit is CharacterUnit)
            {
                (unit as CharacterUnit).IsSelected = true;
                this.UiController.SelectedUnit = unit as CharacterUnit;
            }
        }

        /// Adds a new unit to the grid
        public void AddUnit(Unit unit)
        {
            // Units are not checked for duplicates; adding one twice also subscribes its handlers
            // twice.
            this.Units.Add(unit);

            unit.UnitClicked += OnUnitClicked;
            unit.UnitHighlighted += OnUnitHighlighted;
            unit.UnitDehighlighted += OnUnitDehighlighted;
            unit.UnitDestroyed += OnUnitDestroyed;
            unit.UnitAttacked += OnUnitAttacked;
            unit.UnitMoved += OnUnitMoved;

            if (this.UnitAdded != null)
            {
                // Raised after the handlers are attached, so listeners get a unit that is already
                // wired to the grid.
                this.UnitAdded(this, new UnitCreatedEventArgs(unit));
            }
        }

        /// Starts the game. It is fired by the SceneFader event
        public void StartGame(object sender, EventArgs e)
        {
            if (GameStarted != null)
            {
                GameStarted(this, new EventArgs());
            }

            // Grid UI is shown only when player 0 moves first, and hidden otherwise.
            if (CurrentPlayerNumber == 0)
            {
                FlyCamera.DoShowUI();
            }
            else
            {
                FlyCamera.DoHideUI();
            }
                
            UiController.ShowWhoseTurn(CurrentPlayerNumber);

            // Units of the starting player get OnTurnStart before that player's Play is called.
            this.Units.FindAll(u => u.PlayerNumber.Equals(CurrentPlayerNumber)).ForEach(u => u.OnTurnStart());

            // A player whose PlayerNumber matches CurrentPlayerNumber must exist, or Find returns
            // null and Play fails.
            Players.Find(p => p.PlayerNumber.Equals(CurrentPlayerNumber)).Play(this);

            UiController.RefreshUI();
        }

        /// End of a turn -> start of a new turn
        public void EndTurn()
        {
            // The outgoing player's units finish their turn before the number advances.
            this.Units.FindAll(u => u.PlayerNumber.Equals(CurrentPlayerNumber)).ForEach(u => u.OnTurnEnd());
            // Wraps around the player count; with 2 players, 1 becomes 0. Player numbers must run
            // from 0 to one less than the count for the Find calls below to succeed.
            CurrentPlayerNumber = (CurrentPlayerNumber + 1) % NumberOfPlayers;

            // Entering this state runs its OnStateEnter, which may assign another state through
            // the property, so the check below reads whatever state is current afterwards.
            this.CellGridState = new CellGridStateTurnChanging(this);
            // A game that has just ended gives the turn to no one.
            if (this.CellGridState is CellGridStateGameOver)
            {
                return;
            }

            if (TurnEnded != null)
            {
                TurnEnded(this, new EventArgs());
            }

            // Mirrors StartGame: the new player's units start their turn, then the player is asked
            // to play.
            this.Units.FindAll(u => u.PlayerNumber.Equals(CurrentPlayerNumber)).ForEach(u => u.OnTurnStart());

            Players.Find(p => p.PlayerNumber.Equals(CurrentPlayerNumber)).Play(this);

            UiController.RefreshUI();
        }
    }
}
