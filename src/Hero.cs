using core.battle.unit;
using core.rpg.attribute;
using core.rpg.attribute.info;
using core.rpg.unit;
using core.rpg.unit.equipment;
using core.zombieView;

/// <summary>
/// The world's RPG character behind a UnitView: its class (type) and looks (ViewType), name and
/// story, the stats of its class info, level and experience, satiety, inventory, and its NPC, squad
/// and guard state. Satiety starts full; hunger below zero costs hit points.
/// </summary>
public class Hero : BattleUnit
{
    private int _exp;

    public Hero(int type, int viewType, string name, string story, InfoWithAttributes classInfo, WorldNavigator worldNavigator)
    {
        info = classInfo;
        this.type = type;
        ViewType = viewType;
        Name = name;
        Story = story;
        setAttributeInt(RPGAttribute.CURRENT_SATIETY, (int) getModifiedAttribute(RPGAttribute.MAX_SATIETY));
        setAttributeInt(RPGAttribute.CURRENT_STAMINA, (int) getModifiedAttribute(RPGAttribute.MAX_STAMINA));
        inventory = new UnitInventory();
        GuardController = new GuardController(this, worldNavigator);
        SatiencyController = new SatiencyController(this);
        InventoryController = new InventoryController(inventory, this);
    }

    public string Name { get; set; }
    public string Story { get; set; }
    public int ViewType { get; set; }
    public bool IsNpc { get; set; }
    public bool WasAddedToSquad { get; set; }

    public UnitInventory inventory { get; private set; }
    public InventoryController InventoryController { get; private set; }
    public GuardController GuardController { get; private set; }
    public SatiencyController SatiencyController { get; private set; }

    /// <summary>
    /// The class's name, as the dialogs show it.
    /// </summary>
    public string heroTypeName
    {
        get
        {
            switch (type)
            {
                case UnitType.GUNSLINGER: return "Gunslinger";
                case UnitType.COURTESAN: return "Courtesan";
                case UnitType.DOCTOR: return "Doctor";
                case UnitType.GOON: return "Goon";
                case UnitType.SNIPER: return "Sniper";
                case UnitType.RANGER: return "Ranger";
                case NPCType.SOLDIER: return "Soldier";
                case NPCType.GRASSHOPPER: return "Grasshopper";
                case NPCType.ENGINEER: return "Engineer";
                default: return "Class " + type;
            }
        }
    }

    public int exp => _exp;

    /// <summary>
    /// Raises the level for every next-level threshold the experience passes.
    /// </summary>
    public void addExp(int points)
    {
        _exp += points;
        int newLevel = level;
        while (_exp >= ExpManager.getNextLevelXp(newLevel))
        {
            newLevel++;
        }
        level = newLevel;
        dispatchEvent(new UnitEvent("unitXpChanged"));
    }

    /// <summary>
    /// Each level got gives one stat point and ExpManager.SKILL_POINTS_PER_LEVEL skill points.
    /// </summary>
    public override void onLevelUp(int levelsGot)
    {
        base.onLevelUp(levelsGot);
        setAttributeInt(RPGAttribute.STAT_POINTS, System.Math.Max(0, getAttributeInt(RPGAttribute.STAT_POINTS)) + levelsGot);
        setAttributeInt(RPGAttribute.SKILL_POINTS, System.Math.Max(0, getAttributeInt(RPGAttribute.SKILL_POINTS)) + levelsGot * ExpManager.SKILL_POINTS_PER_LEVEL);
    }

    public void addSatiety(int points)
    {
        int maxSatiety = (int) getModifiedAttribute(RPGAttribute.MAX_SATIETY);
        setAttributeInt(RPGAttribute.CURRENT_SATIETY, System.Math.Min(maxSatiety, getAttributeInt(RPGAttribute.CURRENT_SATIETY) + points));
        dispatchEvent(new UnitEvent("unitSatietyChanged"));
    }

    /// <summary>
    /// What hunger takes beyond an empty stomach comes off the hit points.
    /// </summary>
    public void decreaseSatiety(int points)
    {
        int satiety = getAttributeInt(RPGAttribute.CURRENT_SATIETY) - points;
        if (satiety < 0)
        {
            modifyAttributeInt(RPGAttribute.CURRENT_HP, satiety);
            satiety = 0;
            dispatchHpChanged();
        }
        setAttributeInt(RPGAttribute.CURRENT_SATIETY, satiety);
        dispatchEvent(new UnitEvent("unitSatietyChanged"));
    }
}
