using UnityEngine;


public class ConsumableItemFactory
{
    /// <summary>
    /// Builds a consumable. The type picks the behaviour subclass in the first switch and the
    /// inventory footprint in the second, so a new type must be added to both.
    /// </summary>
    public static GazItem getItemByType(int type, int amount)
    {
        GazItem item;
        switch (type)
        {
            case 301:
            case 303:
            case 304:
                item = new Food(7);
                break;
            case 302:
            case 305:
            case 306:
                item = new Food(5);
                break;
            case 310:
                item = new HealItem(10);
                break;
            case 311:
                item = new HealItem(5);
                break;
            default:
                item = new GazItem();
                break;
        }
        // The footprint is grid cells times the slot size. For example, a 2x1 item becomes (2 *
        // GRID_SLOT_SIZE, GRID_SLOT_SIZE).
        Vector2 inventoryCellSize = new Vector2(InventoryUIUtil.GRID_SLOT_SIZE, InventoryUIUtil.GRID_SLOT_SIZE);
        
        switch (type)
        {
            case 301:
            case 305:
            case 310:
                item.SizeDelta = new Vector2(2,1) * inventoryCellSize;
                break;
            case 302:
            case 303:
            case 304:
            case 306:
            case 311:
            case 312:
                item.SizeDelta = new Vector2(1,1) * inventoryCellSize;
                break;
            case 401:
            case 402:
                item.SizeDelta = new Vector2(2,2) * inventoryCellSize;
                break;
            case 403:
                item.SizeDelta = new Vector2(2,3) * inventoryCellSize;
                break;
            // Types not listed take a single cell, like the plain GazItem fallback above.
            default:
                item.SizeDelta = new Vector2(1,1) * inventoryCellSize;
                break;
        }
        // The class is set to CONSUMABLE for every type, including those that fell through to the
        // defaults.
        item.itemClass = ItemClass.CONSUMABLE;
        item.stackable = false;
        item.type = type;
        item.amount = amount;
        item.Name = ItemUtils.getItemNameByType(type);

        return item;
    }
}
