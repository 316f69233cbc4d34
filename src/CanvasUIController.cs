/*
 * Links the world-map canvas to WorldNavigator. In Awake it takes the navigator singleton,
 * registers itself with the DialogsNavigator so that dialogs are parented to this canvas, and
 * finds the map UI controller among its children. It switches map mode on and off, shows timed
 * info text, creates unit map icons and squad buttons, and places or removes camp flags on map
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using game.ui.worldMap;
using TMPro;
using UnityEngine;
using WorldSceneObjects;

public class CanvasUIController : MonoBehaviour {
    public TextMeshProUGUI _infoText;
    private List<UnitUiButton> _unitUIButtons;
    private WorldNavigator _worldNavigator;
    private MapUiController _mapUiController;
    [SerializeField] private UnitUiButton _unitUiButtonPrefab;
    [SerializeField] private Transform _unitUiButtonsPanel;
    private Coroutine _cleanInfoTextCoroutine;

    private void Awake() {
        _worldNavigator = WorldNavigator.instance;
        // This needs WorldNavigator.instance to be set already, which happens in WorldNavigator's
        // Awake; once this has run, every DialogsNavigator show method has a parent canvas.
        _worldNavigator.DialogsNavigator.init(this);
        // Passing true also finds the map UI controller while its object is inactive.
        _mapUiController = GetComponentInChildren<MapUiController>(true);
    }

    private void Start() {
        // createUnitUiButton adds to this list, so it has to run after Start.
        _unitUIButtons = new List<UnitUiButton>();
    }

    /// <summary>
    /// Acts only when map mode is off; the IsMapMode setter then switches off the light and lowers
    /// post-processing.
    /// </summary>
    public void mapModeOn() {
        if (!_worldNavigator.IsMapMode) {
            _mapUiController.show();
            _worldNavigator.IsMapMode = true;
        }
    }

    public void mapModeOff() {
        // Leaving map mode caps time compression at 1: 4 becomes 1, while 1 and 0 stay as they
        // are.
        _worldNavigator.TimeCompression = _worldNavigator.TimeCompression > 1 ? 1 : _worldNavigator.TimeCompression;
        _mapUiController.hide();
        _worldNavigator.IsMapMode = false;
    }

    /// <summary>
    /// Every call schedules its own clear and stops the one an earlier call started, so each text
    /// stays for its own seconds.
    /// </summary>
    public void showInfoText(string text, float seconds = 3f) {
        _infoText.text = text;
        if (_cleanInfoTextCoroutine != null) {
            StopCoroutine(_cleanInfoTextCoroutine);
        }
        _cleanInfoTextCoroutine = StartCoroutine(cleanInfoText(seconds));
    }

    public IEnumerator cleanInfoText(float seconds) {
        // WaitForSeconds counts scaled time, so a paused timeScale holds the text on screen.
        yield return new WaitForSeconds(seconds);
        _infoText.text = "";
    }

    public GameObject createUnitMapIcon(UnitView unit) {
        // Unit icons always use map icon type 0, while cities use 1 and outposts 2. The icon is
        // registered with the map UI and stored on the unit.
        GameObject mapIcon = Instantiate(_worldNavigator.WorldSceneObjectsAccessor.GetMapIconByType(0));
        MapUIController.addIcon(mapIcon, unit);
        unit.MapIcon = mapIcon;
        return mapIcon;
    }

    /// <summary>
    /// The unit's button in the squad panel, with its avatar: a click makes the unit active.
    /// </summary>
    public UnitUiButton createUnitUiButton(UnitView unit, UnitController unitController) {
        UnitUiButton button = Instantiate(_unitUiButtonPrefab, _unitUiButtonsPanel);
        button.name = unit.name;
        button.GetComponent<UnityEngine.UI.Image>().sprite = _worldNavigator.WorldSceneObjectsAccessor.getAvatar(unit.Hero.ViewType);
        button.UnitView = unit;
        button.UnitController = unitController;
        // Links the button back to its unit and keeps it in UnitUIButtons.
        unit.UiUnitIcon = button;
        _unitUIButtons.Add(button);
        return button;
    }

    /// <summary>
    /// The horse button: the active unit mounts the nearest tamed horse in reach, or dismounts.
    /// </summary>
    public void useHorse() {
        // Only a cowboy unit can use a horse; with no active unit, or one of another type, nothing
        // happens.
        CowboyUnitView unit = _worldNavigator.UnitsController.ActiveUnit as CowboyUnitView;
        if (unit != null) {
            unit.tryUseHorse();
        }
    }

    internal void markAsCampWithFlag(MapObject mapObject) {
        var woa = _worldNavigator.WorldSceneObjectsAccessor;
        // The flag is parented under the world, and the link to it is kept on the map object so
        // that unMarkAsCamp can find it.
        mapObject.campFlagMark = Instantiate(woa.CampFlag, woa.World.transform);
        // The 2D map position goes to world x and z at height 0: a position of (12, 30) gives (12,
        // 0, 30).
        mapObject.campFlagMark.transform.position = new Vector3(mapObject.position.x, 0, mapObject.position.y);
    }
    
    internal void unMarkAsCamp(MapObject mapObject) {
        // Destroys the flag object created by markAsCampWithFlag.
        Destroy(mapObject.campFlagMark.gameObject);
    }

    public TextMeshProUGUI InfoText {
        get { return _infoText; }
        set { _infoText = value; }
    }

    public WorldNavigator WorldNavigator {
        get { return _worldNavigator; }
    }

    public List<UnitUiButton> UnitUIButtons {
        get { return _unitUIButtons; }
        set { _unitUIButtons = value; }
    }

    public MapUiController MapUIController {
        get { return _mapUiController; }
    }
}
