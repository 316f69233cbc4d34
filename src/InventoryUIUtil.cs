/*
 * Static geometry tests for placing item widgets. The bag grid is 720 by 480 units in 60-unit
 * cells, which matches the 12 columns and 8 rows. The helpers decide whether a drop counts as over
 * a weapon slot, whether a drop past the grid edge is close enough to clamp or must be rejected,
 * and whether two item rectangles overlap. Touching edges are compared with exact float equality.
 */
using UnityEngine;

public class InventoryUIUtil
{
    public static float INVENTORY_GRID_WIDTH = 720f;
    public static float INVENTORY_GRID_HEIGHT = 480f;
    public static float GRID_SLOT_SIZE = 60f;

    public static int PISTOL_SLOT_HEIGHT = 2;
    public static int PISTOL_SLOT_WIDTH = 2;
    public Vector2 INVENTORY_WIDGET_POSITION;

    public static byte MAX_COLUMNS = 12;
    public static byte MAX_ROWS = 8;

    public static bool IsXYInSlotRange(IInventoryItemSlot ItemWidget, Vector2 Position, IInventoryWeaponSlot WeaponSlot)
    {
        float x = Position.x;
        float y = Position.y;
        float w = ItemWidget.GetWidth();
        float h = ItemWidget.GetHeight();
        return IsXInRange(x, w, WeaponSlot) && IsYInRange(y, h, WeaponSlot);
    }

    public static bool IsXInRange(float x, float Width, IInventoryWeaponSlot WeaponSlot)
    {
        // Needs more than two thirds of the item width inside the slot. With the slot at x 500,
        // width 240, and an item of width 120, x 470 passes (right edge 590 is beyond 580), while
        // x 420 fails.
        return x + Width > WeaponSlot.GetPosition().x + (Width / 1.5f) && x + Width < WeaponSlot.GetPosition().x + WeaponSlot.GetWidth()
                        || x < WeaponSlot.GetPosition().x + WeaponSlot.GetWidth() - (Width / 1.5f) && x > WeaponSlot.GetPosition().x;
    }

    public static bool IsYInRange(float y, float Height, IInventoryWeaponSlot WeaponSlot)
    {
        // The same test vertically, using half the item height as the threshold.
        return y + Height > WeaponSlot.GetPosition().y + Height / 2 && y + Height < WeaponSlot.GetPosition().y + WeaponSlot.GetHeight()
                        || y < WeaponSlot.GetPosition().y + WeaponSlot.GetHeight() - Height / 2 && y > WeaponSlot.GetPosition().y;
    }

    public static bool IsXEqualsAndInRange(IInventoryItemSlot ItemWidget, Vector2 Position, IInventoryWeaponSlot WeaponSlot)
    {
        float x = Position.x;
        float y = Position.y;
        float w = ItemWidget.GetWidth();
        float h = ItemWidget.GetHeight();
        // Exact alignment of the item's left or right edge with the slot's, plus vertical range.
        return (x == WeaponSlot.GetPosition().x || x + w == WeaponSlot.GetPosition().x + WeaponSlot.GetWidth())
            && IsYInRange(y, h, WeaponSlot);
    }

    public static bool IsYEqualsAndInRange(IInventoryItemSlot ItemWidget, Vector2 Position, IInventoryWeaponSlot WeaponSlot)
    {
        float x = Position.x;
        float y = Position.y;
        float w = ItemWidget.GetWidth();
        float h = ItemWidget.GetHeight();
        return (y == WeaponSlot.GetPosition().y || y + h == WeaponSlot.GetPosition().y + WeaponSlot.GetHeight())
            && IsXInRange(x, w, WeaponSlot);
    }

    public static bool IsXBorderOverlappedRight(float Width, float x)
    {
        // The right edge is on or past 720, but by at most a third of the width; for example,
        // width 120 at x 630 (right edge 750, limit 760) qualifies.
        return x + Width <= INVENTORY_GRID_WIDTH + Width / 3 && x + Width >= INVENTORY_GRID_WIDTH;
    }

    public static bool IsXBorderOverlappedLeft(float Width, float x)
    {
        // The left edge is at or before 0 by at most a third of the width; the top test below uses
        // a strict y < 0 instead.
        return x <= 0 && (Width / -3) <= x;
    }

    public static bool IsYBorderOverlappedDown(float Height, float y)
    {
        return y + Height <= INVENTORY_GRID_HEIGHT + Height / 3 && y + Height >= INVENTORY_GRID_HEIGHT;
    }

    public static bool IsYBorderOverlappedTop(float Height, float y)
    {
        return y < 0 && (Height / -3) <= y;
    }

    public static bool IsXOutOfGrid(float Width, float x)
    {
        // Rejects an overhang beyond a third of the size; for example, width 120 at x -60 is out
        // because -60 < -40.
        return x + Width > INVENTORY_GRID_WIDTH + Width / 3 || x < 0 && x < Width / -3;
    }

    public static bool IsYOutOfGrid(float Height, float y)
    {
        return y + Height > INVENTORY_GRID_HEIGHT + Height / 3 || y < 0 && Height / -3 > y;
    }

    public static bool IsInItemRange(IInventoryItemSlot OverlappedItem, Vector2 OverlappedItemPosition,
        IInventoryItemSlot EntryItem, Vector2 EntryItemPosition)
    {

        // Requires an edge of EntryItem strictly inside OverlappedItem on both axes; edges that
        // only touch do not count.
        return IsXItemInRange(OverlappedItem, OverlappedItemPosition, EntryItem, EntryItemPosition) &&
            IsYItemInRange(OverlappedItem, OverlappedItemPosition, EntryItem, EntryItemPosition);
    }

    public static bool IsEqualXPos(IInventoryItemSlot OverlappedItem, Vector2 OverlappedItemPosition,
        IInventoryItemSlot EntryItem, Vector2 EntryItemPosition)
    {
        // Equal left edges or equal right edges, together with vertical overlap.
        return (OverlappedItemPosition.x == EntryItemPosition.x
            || OverlappedItemPosition.x + OverlappedItem.GetWidth() == EntryItemPosition.x + EntryItem.GetWidth()) &&
            IsYItemInRange(OverlappedItem, OverlappedItemPosition, EntryItem, EntryItemPosition);
    }

    public static bool IsEqualYPos(IInventoryItemSlot OverlappedItem, Vector2 OverlappedItemPosition,
        IInventoryItemSlot EntryItem, Vector2 EntryItemPosition)
    {

        return (OverlappedItemPosition.y == EntryItemPosition.y
            || OverlappedItemPosition.y + OverlappedItem.GetHeight() == EntryItemPosition.y + EntryItem.GetHeight()) &&
            IsXItemInRange(OverlappedItem, OverlappedItemPosition, EntryItem, EntryItemPosition);
    }

    public static bool IsAllEquals(IInventoryItemSlot OverlappedItem, Vector2 OverlappedItemPosition,
        IInventoryItemSlot EntryItem, Vector2 EntryItemPosition)
    {

        // A shared edge on each axis, such as the same corner, counts even without strict overlap.
        return (OverlappedItemPosition.y == EntryItemPosition.y
            || OverlappedItemPosition.y + OverlappedItem.GetHeight() == EntryItemPosition.y + EntryItem.GetHeight())
            && (OverlappedItemPosition.x == EntryItemPosition.x
            || OverlappedItemPosition.x + OverlappedItem.GetWidth() == EntryItemPosition.x + EntryItem.GetWidth());
    }

    public static bool IsXItemInRange(IInventoryItemSlot OverlappedItem, Vector2 OverlappedItemPosition,
        IInventoryItemSlot EntryItem, Vector2 EntryItemPosition)
    {
        // True when the entry's left or right edge lies strictly between the other item's left and
        // right edges.
        return (OverlappedItemPosition.x + OverlappedItem.GetWidth() > EntryItemPosition.x
                && OverlappedItemPosition.x < EntryItemPosition.x) || (OverlappedItemPosition.x +
            OverlappedItem.GetWidth() > EntryItemPosition.x + EntryItem.GetWidth()
            && OverlappedItemPosition.x < EntryItemPosition.x + EntryItem.GetWidth());
    }

    public static bool IsYItemInRange(IInventoryItemSlot OverlappedItem, Vector2 OverlappedItemPosition,
        IInventoryItemSlot EntryItem, Vector2 EntryItemPosition)
    {
        // The vertical counterpart, checking the entry's y + height edge and then its y edge.
        return (OverlappedItemPosition.y + OverlappedItem.GetHeight() > EntryItemPosition.y + EntryItem.GetHeight()
                && OverlappedItemPosition.y < EntryItemPosition.y + EntryItem.GetHeight()) ||
            (OverlappedItemPosition.y + OverlappedItem.GetHeight() > EntryItemPosition.y
                        && OverlappedItemPosition.y < EntryItemPosition.y);
    }

    public static bool isItemBigSlot(IInventoryItemSlot item)
    {
        // Compares the size in cells with the 2 by 2 pistol slot; for example, 180 by 60 is 3 by 1
        // cells and counts as big.
        Vector2 itemSizeDelta = item.GetSizeDelta() / GRID_SLOT_SIZE;
        return itemSizeDelta.x > PISTOL_SLOT_WIDTH || itemSizeDelta.y > PISTOL_SLOT_HEIGHT;
    }

}
