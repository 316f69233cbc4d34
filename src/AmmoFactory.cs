using UnityEngine;

/// <summary>
/// Builds ammo items: a stack of the amount, one inventory cell, as InventoryController builds them.
/// </summary>
public static class AmmoFactory
{
    public static GazItem getAmmoByType(int type, int amount)
    {
        BulletItem bullets = new BulletItem();
        bullets.type = type;
        bullets.itemClass = ItemClass.AMMO;
        bullets.stackable = true;
        bullets.amount = amount;
        bullets.SizeDelta = new Vector2(InventoryUIUtil.GRID_SLOT_SIZE, InventoryUIUtil.GRID_SLOT_SIZE);
        bullets.Name = ItemUtils.getItemNameByType(type);
        return bullets;
    }
}
