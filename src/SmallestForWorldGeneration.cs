// The smallest versions of types whose own files (GameController.main.cs, UnitView.cs, UnitUiButton.cs,
// WeaponViewFactory.cs, ConsumableViewFactory.cs, LootController.cs) build only with the squad and
// inventory issues, holding what world generation needs, in those files' words. The issue that brings
// a file in deletes its type here.
using System;
using System.Collections.Generic;
using UnityEngine;
using world.map;
using worldGenerator;
using worldGenerator.city;

/// <summary>
/// Central world state. Awake publishes the static instance that dialogs and UI controllers read in
/// their Start or Awake methods.
/// </summary>
public class WorldNavigator : MonoBehaviour {
    public static WorldNavigator instance;
    
    public World World { get; set; }

    public UnitController UnitsController { get; private set; }

    public WorldSceneObjectsAccessor WorldSceneObjectsAccessor
    {
        get { return global::WorldSceneObjectsAccessor.Instance; }
    }

    public List<WorldObject> WorldObjects { get; private set; } = new List<WorldObject>();

    private bool _isInterfaceMode = false;
    private bool _isMapMode = false;

    private void Awake() {
        instance = this;
        
        UnitsController = new UnitController(this);
    }

    public void onWorldgenerated(WorldGenerator worldGenerator) {
        _isInterfaceMode = false;

        World world = WorldSceneObjectsAccessor.World;
        FogOfWarManager fowManager = world.GetComponent<FogOfWarManager>();
        // Fog of war is set up with the current cowboys before the world is flagged as generated
        // and the clock is reset.
        fowManager.init(worldGenerator.WorldSettings, UnitsController.Cowboys);
        showMapIcons(worldGenerator.CityManager, worldGenerator.OutpostManager);

        world.IsWorldGenerated = true;
        world.resetGameTime();
    }

    /// <summary>
    /// Icon type 1 marks cities and 2 marks outposts. Unit icons use type 0 in CanvasUIController.
    /// </summary>
    private void showMapIcons(CityManager cityManager, OutpostManager outpostManager) {
        foreach (City city in cityManager.Cities) {
            GameObject mapIcon = WorldSceneObjectsAccessor.showMapIconByType(1, city);
            city.MapIcon = mapIcon;
        }

        foreach (Outpost outpost in outpostManager.Outposts) {
            GameObject mapIcon = WorldSceneObjectsAccessor.showMapIconByType(2, outpost);
            outpost.MapIcon = mapIcon;
        }
    }

    public const int MAP_ICON_LAYER_HEIGHT = 50;

    public bool IsMapMode {
        get { return _isMapMode; }
        // Map mode turns the scene light off and lowers the post-process weight from 0.6 to 0.4.
        // Leaving map mode reverses both.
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

    public static DateTime NOW = DateTime.Now;

    public int TimeCompression { get; set; } = 1;
}

/// <summary>
/// Shared unit behaviour; a unit keeps its map icon.
/// </summary>
public class UnitView : ViewInSpace
{
    public GameObject MapIcon { get; set; }
}

/// <summary>
/// A unit's button in the interface.
/// </summary>
public class UnitUiButton : MonoBehaviour
{
}

public class WeaponViewFactory : ItemViewFactory
{
}

public class ConsumableViewFactory : ItemViewFactory
{
}

public class LootController : MonoBehaviour
{
}
