using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the world's units: the spawning points that world generation registers, the player's squad
/// (the cowboys), the NPCs, the guards, the zombies and the horses; and the selection and the
/// active unit, whose orders the selected units follow. A selected unit shows its mark.
/// </summary>
public class UnitController
{
    private WorldNavigator _worldNavigator;

    public UnitController(WorldNavigator worldNavigator)
    {
        _worldNavigator = worldNavigator;
    }

    public List<SpawningPoint> SpawningPoints { get; } = new List<SpawningPoint>();

    public List<UnitView> Cowboys { get; } = new List<UnitView>();
    public List<UnitView> Npcs { get; } = new List<UnitView>();
    public List<UnitView> Guards { get; } = new List<UnitView>();
    public List<UnitView> Zombies { get; } = new List<UnitView>();
    public List<HorseView> Horses { get; } = new List<HorseView>();

    public List<UnitView> SelectedUnits { get; } = new List<UnitView>();

    public UnitView ActiveUnit { get; set; }

    public void AddSelectedUnit(UnitView unitView)
    {
        if (!SelectedUnits.Contains(unitView))
        {
            SelectedUnits.Add(unitView);
        }
        unitView.ActiveUnitMark.gameObject.SetActive(true);
    }

    public void DeSelectedUnit(UnitView unitView)
    {
        SelectedUnits.Remove(unitView);
        unitView.ActiveUnitMark.gameObject.SetActive(false);
    }

    public void ClearSelectedUnits()
    {
        foreach (UnitView unitView in SelectedUnits)
        {
            unitView.ActiveUnitMark.gameObject.SetActive(false);
        }
        SelectedUnits.Clear();
    }

    /// <summary>
    /// The unit becomes the only selected one and the active one, and the camera goes to it.
    /// </summary>
    public void chooseNextUnit(UnitView unitView)
    {
        if (ActiveUnit != null)
        {
            ActiveUnit.IsActive = false;
        }
        ClearSelectedUnits();
        AddSelectedUnit(unitView);
        ActiveUnit = unitView;
        unitView.IsActive = true;
        _worldNavigator.WorldSceneObjectsAccessor.CameraContainer.transform.position = unitView.transform.position;
    }

    /// <summary>
    /// Every squad member riding a horse gets off it.
    /// </summary>
    public void DismountAll()
    {
        foreach (UnitView unitView in Cowboys)
        {
            CowboyUnitView cowboy = unitView as CowboyUnitView;
            if (cowboy != null && cowboy.getMountedHorseView() != null)
            {
                cowboy.dismountHorse();
            }
        }
    }
}
