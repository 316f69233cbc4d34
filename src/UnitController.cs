using System.Collections.Generic;
using System.Text.Json;
using core.rpg.attribute;
using core.rpg.attribute.info;
using UnityEngine;
using worldGenerator.city;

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

    private JsonElement _heroesData;
    private Dictionary<int, InfoWithAttributes> _classInfos = new Dictionary<int, InfoWithAttributes>();

    /// <summary>
    /// The squad stands in the starting city, and the spawning points become their objects. The
    /// heroes' classes, names and stories are the data in Resources/Heroes.
    /// </summary>
    public void spawnUnits(City startingCity)
    {
        _heroesData = JsonDocument.Parse(Resources.Load<TextAsset>("Heroes").text).RootElement;
        placeSquad(startingCity);
        foreach (SpawningPoint point in SpawningPoints)
        {
            spawn(point);
        }
    }

    /// <summary>
    /// Each member gets its active-unit mark (in its prefab), its map icon and its unit button; the
    /// first is the active unit. They stand on free cells of the city, nearest its centre first.
    /// </summary>
    private void placeSquad(City city)
    {
        List<Vector2Int> cells = new List<Vector2Int>();
        for (int x = 0; x < city.grid.width; x += 2)
        {
            for (int y = 0; y < city.grid.height; y += 2)
            {
                if (city.grid.isAreaFree(x, y, 1, 1))
                {
                    cells.Add(new Vector2Int(x, y));
                }
            }
        }
        int centre = city.radius - 1;
        cells.Sort((a, b) => ((a.x - centre) * (a.x - centre) + (a.y - centre) * (a.y - centre))
            .CompareTo((b.x - centre) * (b.x - centre) + (b.y - centre) * (b.y - centre)));

        CanvasUIController canvas = _worldNavigator.WorldSceneObjectsAccessor.Canvas;
        int index = 0;
        foreach (JsonElement member in _heroesData.GetProperty("squad").EnumerateArray())
        {
            Vector2 coord = city.getCellWorldCoordAt(cells[index].x, cells[index].y);
            Hero hero = createHero(member.GetProperty("type").GetInt32(), member.GetProperty("viewType").GetInt32(), member.GetProperty("name").GetString(), "");
            UnitView unitView = createUnitView(hero, new Vector3(coord.x, 0.17f, coord.y), _worldNavigator.Player, "Cowboy " + index);
            Cowboys.Add(unitView);
            canvas.createUnitMapIcon(unitView);
            canvas.createUnitUiButton(unitView, this);
            index++;
        }
        chooseNextUnit(Cowboys[0]);
    }

    /// <summary>
    /// Zombies, NPCs (dead ones lie as bodies), horses and animals; a point that asks for it moves
    /// its object onto its cell.
    /// </summary>
    private void spawn(SpawningPoint point)
    {
        ViewInSpace view = null;
        if (point is ZombieSpawningPoint)
        {
            Hero hero = createHero(point.Type, point.ViewType, _heroesData.GetProperty("zombieName").GetString(), "");
            view = createUnitView(hero, point.Position, _worldNavigator.AiPlayer, "Zombie " + Zombies.Count);
            Zombies.Add((UnitView) view);
        }
        else if (point is NpcSpawningPoint)
        {
            JsonElement npc = _heroesData.GetProperty("npcs").GetProperty(point.ViewType.ToString());
            Hero hero = createHero(point.Type, point.ViewType, npc.GetProperty("name").GetString(), npc.GetProperty("story").GetString());
            hero.IsNpc = true;
            if (point.IsDead)
            {
                hero.setAttributeInt(RPGAttribute.CURRENT_HP, 0);
            }
            view = createUnitView(hero, point.Position, _worldNavigator.Player, "Npc " + Npcs.Count);
            Npcs.Add((UnitView) view);
        }
        else if (point is LootContainerSpawningPoint chest)
        {
            // A chest is locked at an outpost.
            WorldSceneObjectsAccessor accessor = _worldNavigator.WorldSceneObjectsAccessor;
            accessor._lootableContainerViewFactory.createContainerView(chest.ViewType, LootableContainerFactory.generateContainerByType(chest.Type, chest.IsMajor, chest.IsStartCity, chest.IsOutPost, 0), chest.Position, accessor.World.transform);
        }
        else if (point.Type == UnitType.HORSE)
        {
            view = _worldNavigator.createHorse(point.Type, point.Position);
            view.name = "Horse " + (Horses.Count - 1);
        }
        else if (point.Type == UnitType.ANIMAL)
        {
            GameObject animal = _worldNavigator.WorldSceneObjectsAccessor.AnimalsFactory.createAnimal(point.Type, _worldNavigator.WorldSceneObjectsAccessor.World.transform);
            if (animal != null)
            {
                animal.transform.position = point.Position;
            }
        }

        if (view == null)
        {
            return;
        }
        view.SpawningPoint = point;
        point.IsActive = true;
        if (point.NeedMoveOnSpawn)
        {
            point.MoveOnSpawn(point.Position, view);
        }
    }

    private Hero createHero(int type, int viewType, string name, string story)
    {
        return new Hero(type, viewType, name, story, getClassInfo(type), _worldNavigator);
    }

    private UnitView createUnitView(Hero hero, Vector3 position, core.common.team.TeamPlayer teamPlayer, string name)
    {
        UnitView unitView = _worldNavigator.WorldSceneObjectsAccessor.UnitsFactory.createUnit(hero.ViewType, _worldNavigator.WorldSceneObjectsAccessor.World.transform);
        unitView.name = name;
        unitView.Init(hero, teamPlayer, position);
        return unitView;
    }

    /// <summary>
    /// A class's stats: the base stats of every class, then the class's own.
    /// </summary>
    private InfoWithAttributes getClassInfo(int type)
    {
        InfoWithAttributes info;
        if (_classInfos.TryGetValue(type, out info))
        {
            return info;
        }
        info = new InfoWithAttributes();
        JsonElement classes = _heroesData.GetProperty("classes");
        foreach (string key in new[] { "base", type.ToString() })
        {
            JsonElement attributes;
            if (classes.TryGetProperty(key, out attributes))
            {
                foreach (JsonProperty attribute in attributes.EnumerateObject())
                {
                    info.attributes.setInt(int.Parse(attribute.Name), attribute.Value.GetInt32());
                }
            }
        }
        _classInfos[type] = info;
        return info;
    }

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
