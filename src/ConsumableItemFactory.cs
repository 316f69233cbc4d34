/*
 * Builds a consumable inventory item from an integer type code in three steps: choose the item
 * object and its effect strength, size its inventory footprint in grid slots, then set the shared
 * fields. Unlisted types, such as LOCKPICK and the bags, become a plain GazItem.
 */
using UnityEngine;


public class ConsumableItemFactory
{
    public static GazItem getItemByType(int type, int amount)
    {
        GazItem item;
        // Pumpkin and the meats restore 7 satiety, while carrot, cabbage and bread restore 5. A
        // medkit heals 10 and a bandage heals 5.
        switch (type)
        {
            case ItemType.PUMPKIN:
            case ItemType.MEAT:
            case ItemType.MEAT_2:
                item = new Food(7);
                break;
            case ItemType.CARROT:
            case ItemType.CABBAGE:
            case ItemType.BREAD:
                item = new Food(5);
                break;
            case ItemType.MEDKIT:
                item = new HealItem(10);
                break;
            case ItemType.BANDAGE:
                item = new HealItem(5);
                break;
            default:
                item = new GazItem();
                break;
        }
        Vector2 inventoryCellSize = new Vector2(InventoryUIUtil.GRID_SLOT_SIZE, InventoryUIUtil.GRID_SLOT_SIZE);
        
        // The footprint is cells times slot size, so with a slot size of 50 a 2x1 pumpkin gets
        // SizeDelta (100, 50).
        switch (type)
        {
            case ItemType.PUMPKIN:
            case ItemType.CABBAGE:
            case ItemType.MEDKIT:
                item.SizeDelta = new Vector2(2,1) * inventoryCellSize;
                break;
            case ItemType.CARROT:
            case ItemType.MEAT:
            case ItemType.MEAT_2:
            case ItemType.BREAD:
            case ItemType.BANDAGE:
            case ItemType.LOCKPICK:
                item.SizeDelta = new Vector2(1,1) * inventoryCellSize;
                break;
            case ItemType.BAG_SMALL:
            case ItemType.BAG_MEDIUM:
                item.SizeDelta = new Vector2(2,2) * inventoryCellSize;
                break;
            case ItemType.BAG_BIG:
                item.SizeDelta = new Vector2(2,3) * inventoryCellSize;
                break;
            default:
                item.SizeDelta = new Vector2(1,1) * inventoryCellSize;
                break;
        }
        // Every result is CONSUMABLE and non-stackable, whatever its type.
        item.itemClass = ItemClass.CONSUMABLE;
        item.stackable = false;
        item.type = type;
        item.amount = amount;
        item.Name = ItemUtils.getItemNameByType(type);

        return item;
    }
}
