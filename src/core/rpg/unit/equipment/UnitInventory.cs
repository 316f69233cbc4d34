using core.common.item;

namespace core.rpg.unit.equipment
{
    /// <summary>
    /// A unit's carried items: the bag's item manager.
    /// </summary>
    public class UnitInventory
    {
        public ItemManager itemManager { get; } = new ItemManager();
    }
}
