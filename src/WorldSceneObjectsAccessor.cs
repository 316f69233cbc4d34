/*
 * Shared access point for the world scene. Awake publishes the instance through the static
 * Instance and finds both cameras by name. Start then wires the map UI. Other code reaches
 * cameras, factories, controllers and UI objects through its fields and properties. It also
 * creates some scene objects itself: horse views with an active-unit marker, and map icons
 * registered with the map UI. GetItemViewFactory picks the item view factory by item class.
 */
using MalbersAnimations;
using Pathfinding;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using worldGenerator;

public class WorldSceneObjectsAccessor : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it is null before then, and a second instance would replace the first.
    /// </summary>
    public static WorldSceneObjectsAccessor Instance;

    //cameras
    public Camera _cameraUi;
    public Camera _mainCamera;
    public FlyCamera _cameraContainer;

    //core parameters
    public WorldGenerator _worldGenerator;

    //perefabs factories
    public AnimalViewFactory AnimalsFactory;
    public UnitViewFactory UnitsFactory;
    public HorseViewFactory _horseFactory;
    public WeaponViewFactory _weaponViewFactory;
    public AmmoViewFactory _ammoViewFactory;
    public ConsumableViewFactory _consumableViewFactory;
    public BuildingsFactory _buildingFactory;
    public DialogsFactory _dialogsFactory;
    public LootableContainerViewFactory _lootableContainerViewFactory;

    //controllers
    public LootController _lootController;

    //for spawning objects and prefabs
    public GameObject _battleCellManagerParent;
    public World _world;

    //UI prefabs
    public SimpleHealthBar _bar;
    public CanvasUIController _canvas;
    public SpriteRenderer _spriteActiveUnit;
    public GameObject _campFlag;
    public Light _light;
    public PostProcessVolume _postProcessVolume;

    public FogChunk _fogChunk;

    public IntGameobjectDictionary mapIconPrefabs;
    public IntSpriteDictionary avatarPrefabs;

    public IntSpriteDictionary uiIconsPrefabs;

    private Seeker _seeker;

    private void Awake() {
        Instance = this;

        // Overwrites any camera assigned in the inspector. GameObject.Find returns null when no
        // active object has that exact name, and the GetComponent call that follows then throws.
        _cameraUi = GameObject.Find("CameraUi").GetComponent<Camera>();
        _mainCamera = GameObject.Find("Main Camera1").GetComponent<Camera>();
    }

    // Start is called before the first frame update
    void Start() {
        _seeker = GetComponent<Seeker>();
        // Runs in Start rather than Awake, so every Awake in the scene has already run. Requires
        // _canvas and _worldGenerator to be assigned.
        _canvas.MapUIController.init(_worldGenerator, _canvas);
    }

    public Sprite getAvatar(int type) {
        Sprite result;
        avatarPrefabs.TryGetValue(type, out result);
        if (result == null) {
            // A missing avatar falls back to the sprite stored under ItemType.DYNAMITE. If that is
            // missing too, the result is null.
            avatarPrefabs.TryGetValue(ItemType.DYNAMITE, out result);
        }
        return result;
    }

    public HorseView createHorseView(int type) {
        HorseView horsePrefab = Instantiate(_horseFactory.GetHorse(type), _world.transform);
        // The marker is created as a child of the horse, so it moves with it. Its scale and offset
        // are set after it is instantiated.
        horsePrefab.ActiveUnitMark = Instantiate(_spriteActiveUnit, horsePrefab.transform);
        horsePrefab.ActiveUnitMark.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        horsePrefab.ActiveUnitMark.transform.position += new Vector3(0, 0.17f, .5f);
        horsePrefab.gameObject.SetLayer(LayerType.ANIMAL, true);
        return horsePrefab;
    }

    public GameObject GetMapIconByType(int type) {
        GameObject result;
        mapIconPrefabs.TryGetValue(type, out result);
        return result;
    }

    public GameObject showMapIconByType(int type, MapObject target) {
        // Unity's Instantiate throws when it receives null, which happens when no prefab is mapped
        // for the type.
        GameObject icon = Instantiate(GetMapIconByType(type));
        _canvas.MapUIController.addIcon(icon, target);
        return icon;
    }

    public CanvasUIController Canvas {
        get => _canvas;
        set => _canvas = value;
    }

    public WorldGenerator WorldGenerator {
        get => _worldGenerator;
        set => _worldGenerator = value;
    }

    public GameObject CampFlag {
        get => _campFlag;
        set => _campFlag = value;
    }

    public World World {
        get => _world;
        set => _world = value;
    }

    public DialogsFactory DialogsFactory {
        get => _dialogsFactory;
        set => _dialogsFactory = value;
    }

    /// <summary>
    /// Only the WEAPON, AMMO and CONSUMABLE classes have a factory; any other class returns null.
    /// </summary>
    public ItemViewFactory GetItemViewFactory(int itemClass) {
        switch (itemClass) {
            case ItemClass.WEAPON:
                return _weaponViewFactory;
            case ItemClass.AMMO:
                return _ammoViewFactory;
            case ItemClass.CONSUMABLE:
                return _consumableViewFactory;
        }

        return null;
    }

    public LootController LootController {
        get => _lootController;
        set => _lootController = value;
    }

    public Camera MainCamera => _mainCamera;

    public Light Light {
        get => _light;
        set => _light = value;
    }

    public PostProcessVolume PostProcessVolume {
        get => _postProcessVolume;
        set => _postProcessVolume = value;
    }

    public SpriteRenderer SpriteActiveUnit => _spriteActiveUnit;

    public FlyCamera CameraContainer {
        get => _cameraContainer;
        set => _cameraContainer = value;
    }
}
