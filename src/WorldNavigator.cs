/*
 * Scene-wide hub reached through the static instance. Awake builds the unit controller, player and
 * AI teams that are each other's enemies, the horde controller, the dialog navigator and the
 * serializer. Once the world is generated, onWorldgenerated seeds the shared random, fills the
 * item pool, spawns units, starts fog of war around them and shows city and outpost icons. It also
 * holds the game mode (1 means battle), map mode with its lighting changes, interface mode, time
 * compression and elapsed time, and creates items and horses on request.
 */
using System;
using System.Collections.Generic;
using core.common;
using core.common.team;
using game;
using TbsFramework;
using TbsFramework.Cameras;
using UnityEngine;
using world.map;
using worldGenerator;
using worldGenerator.city;

public class WorldNavigator : MonoBehaviour {
    public static WorldNavigator instance;
    
    public World World { get; set; }

    public int GameMode { get; private set; }
    
    public TeamPlayer Player { get; private set; }

    public TeamPlayer AiPlayer { get; private set; }

    public UnitController UnitsController { get; private set; }

    public DialogsNavigator DialogsNavigator { get; private set; }
    
    public ZombieHordeController ZombieHordeController { get; private set; }

    public WorldSceneObjectsAccessor WorldSceneObjectsAccessor
    {
        get { return global::WorldSceneObjectsAccessor.Instance; }
    }


    public List<WorldObject> WorldObjects { get; private set; } = new List<WorldObject>();

    // not need to serialize
    public ItemProbabilisticGenerator<int> ItemProbabilisticGenerator { get; private set; }
    public System.Random SeedRandom { get; private set; }

    public Serializer Serializer { get; private set; }

    private bool _isInterfaceMode = false;
    private bool _isMapMode = false;
    

    #region awake

    private void Awake() {
        // Set first so that other components can reach the navigator once this Awake has run.
        instance = this;
        
        UnitsController = new UnitController(this);

        Player = new TeamPlayer();
        AiPlayer = new TeamPlayer();

        Team playerTeam = new Team();
        Player.team = playerTeam;

        Team enemyTeam = new Team();
        AiPlayer.team = enemyTeam;


        // Enmity is registered in both directions, one call for each team.
        enemyTeam.addEnemyTeam(playerTeam);
        playerTeam.addEnemyTeam(enemyTeam);

        // Start point for gameTimeSpent.
        _startGameTime = DateTime.Now;
        
        this.ZombieHordeController = new ZombieHordeController(this);
        this.DialogsNavigator = new DialogsNavigator(this);
        this.Serializer = new Serializer(this);
    }

    #endregion

    #region battleMode

    /// <summary>
    /// Outside battle (mode 0) this only clears the selection and dismounts everyone. Otherwise it
    /// ends the battle, announces it, sets mode 0 and puts a living active unit back among the
    /// selected units.
    /// </summary>
    internal void switchBattleMode(Vector3 centerOfBatlleField) {
        if (GameMode == 0) {
            UnitsController.ClearSelectedUnits();
            UnitsController.DismountAll();
            return;
        }

        WorldSceneObjectsAccessor.Canvas.showInfoText("The battle is over!");
        GameMode = 0;


        //move selected unit from active to selected units
        if (UnitsController.ActiveUnit != null 
            && !UnitsController.ActiveUnit.Hero.dead
            && !UnitsController.SelectedUnits.Contains(UnitsController.ActiveUnit)) {
            // The Contains check keeps the active unit from being added twice.
            UnitsController.SelectedUnits.Add(UnitsController.ActiveUnit);
        }
    }

    public bool isBattleMode() {
        return GameMode == 1;
    }

    #endregion

    #region worldGenerated

    public void onWorldgenerated(WorldGenerator worldGenerator) {
        // Leaves interface mode, so input is open once the world is ready.
        _isInterfaceMode = false;

        // One seeded Random feeds both the item pool and weapon generation, so with the same seed
        // and the same order of calls, the draws repeat.
        SeedRandom = new System.Random(worldGenerator.WorldSettings.Seed);
        fillItemProbabilisticGenerator();
        // The units come before the fog, which is made around the squad.
        UnitsController.spawnUnits(worldGenerator.CityManager.getStartingCity());

        World world = WorldSceneObjectsAccessor.World;
        FogOfWarManager fowManager = world.GetComponent<FogOfWarManager>();
        // Fog of war is set up from the spawned cowboys.
        fowManager.init(worldGenerator.WorldSettings, UnitsController.Cowboys);
        showMapIcons(worldGenerator.CityManager, worldGenerator.OutpostManager);

        world.IsWorldGenerated = true;
        world.resetGameTime();
    }

    /// <summary>
    /// Every item type the factories make (weapons with their own stats, ammo, consumables), each
    /// as likely as another.
    /// </summary>
    private void fillItemProbabilisticGenerator() {
        ItemProbabilisticGenerator = new ItemProbabilisticGenerator<int>(SeedRandom);
        int[] types = {
            ItemType.KNIFE, ItemType.THROWING_KNIFE, ItemType.TRIPLE_DERRINGER, ItemType.REUNION_NEW_MODEL_ARMY_1858,
            ItemType.BOLT_SINGLE_ACTION_ARMY_1873, ItemType.SWEET_AND_LESSON_MODEL_3_1870, ItemType.SAWED_OFF_DOUBLE_BARREL_SHOTGUN,
            ItemType.HEREFORD_COACH_GUN_1878, ItemType.WINBUSTER_1887_LEVER_ACTION, ItemType.MARYLIN_MODEL_38B_1891,
            ItemType.WINBUSTER_1866, ItemType.WUNBUSTER_1894, ItemType.STICK, ItemType.BOARD_WITH_NAILS, ItemType.BRASS_KNUCKELS,
            ItemType.SL44, ItemType.GA_12, ItemType.WCF_30_30,
            ItemType.PUMPKIN, ItemType.CARROT, ItemType.MEAT, ItemType.MEAT_2, ItemType.CABBAGE, ItemType.BREAD,
            ItemType.MEDKIT, ItemType.BANDAGE, ItemType.LOCKPICK, ItemType.BAG_SMALL, ItemType.BAG_MEDIUM, ItemType.BAG_BIG,
        };
        // Each of the 30 entries gets weight 1.
        foreach (int type in types) {
            ItemProbabilisticGenerator.addAtom(1, type);
        }
    }

    public HorseView createHorse(int unitType, Vector3 position) {
        HorseView horseView = WorldSceneObjectsAccessor.createHorseView(unitType);
        horseView.transform.position = position;
        // Registers the horse with the unit controller's horse list.
        UnitsController.Horses.Add(horseView);
        return horseView;
    }

    /// <summary>
    /// The item class chooses the factory, and -1 means the default amount: 20 for ammo and 1 for a
    /// consumable. Weapons ignore amount and draw their stats from SeedRandom, and an unknown class
    /// gives null. For example, generateItem(t, ItemClass.AMMO) yields 20, and passing 5 yields 5.
    /// </summary>
    public GazItem generateItem(int itemType, int itemClass, int amount = -1) {
        switch (itemClass) {
            case ItemClass.WEAPON:
                return WeaponFactory.getWeaponByType(itemType, SeedRandom);
            case ItemClass.AMMO:
                if (amount == -1) {
                    amount = 20;
                }

                return AmmoFactory.getAmmoByType(itemType, amount);
            case ItemClass.CONSUMABLE:
                if (amount == -1) {
                    amount = 1;
                }

                return ConsumableItemFactory.getItemByType(itemType, amount);
            default:
                return null;
        }
    }

    #endregion

    #region mapmode

    private void showMapIcons(CityManager cityManager, OutpostManager outpostManager) {
        foreach (City city in cityManager.Cities) {
            // Cities use map icon type 1 and outposts type 2, and each icon is kept on its owner.
            city.MapIcon = WorldSceneObjectsAccessor.showMapIconByType(1, city);
        }

        foreach (Outpost outpost in outpostManager.Outposts) {
            outpost.MapIcon = WorldSceneObjectsAccessor.showMapIconByType(2, outpost);
        }
    }

    public const int MAP_ICON_LAYER_HEIGHT = 50;

    /// <summary>
    /// Every assignment, even of the same value, reapplies the look: map mode turns the main light
    /// off and sets post-process weight to 0.4, and leaving it turns the light on and sets 0.6.
    /// </summary>
    public bool IsMapMode {
        get { return _isMapMode; }
        set {
            _isMapMode = value;
            WorldSceneObjectsAccessor.Light.gameObject.SetActive(!_isMapMode);

            if (_isMapMode) {
                WorldSceneObjectsAccessor.PostProcessVolume.weight = 0.4f;
            }
            else {
                WorldSceneObjectsAccessor.PostProcessVolume.weight = 0.6f;
            }
        }
    }

    #endregion

    #region gameTime

    /// <summary>
    /// Static time set from DateTime.Now when the type initialises; gameTimeSpent measures up to
    /// this field rather than up to the clock.
    /// </summary>
    public static DateTime NOW = DateTime.Now;

    private DateTime _startGameTime;
    

    /// <summary>
    /// Time between _startGameTime and NOW, so a 90 second gap gives 00:01:30.
    /// </summary>
    public TimeSpan gameTimeSpent() {
        return TimeSpan.FromSeconds((WorldNavigator.NOW - _startGameTime).TotalSeconds);
    }

    #endregion

    #region frameworkstuff

    /// <summary>
    /// Dialogs and menus set this while open; the property only stores the flag.
    /// </summary>
    public bool IsInterfaceMode
    {
        get { return _isInterfaceMode; }
        set { _isInterfaceMode = value; }
    }

    /// <summary>
    /// Starts at 1; mapModeOff caps it back to at most 1.
    /// </summary>
    public int TimeCompression { get; set; } = 1;

    #endregion
}
