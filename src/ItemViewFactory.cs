using UnityEngine;

/// <summary>
/// Base of the factories of item views, one per item class: the item's icon, its slot in the
/// inventory grid (from InvetoryItemViewPrefab) and its model in a hand.
/// </summary>
public abstract class ItemViewFactory : MonoBehaviour
{
    public InventoryItemSlotView InvetoryItemViewPrefab;

    public abstract Sprite getItemUIIcon(int type);

    public abstract InventoryItemSlotView GetInventoryItemView(GazItem item, Transform parent);

    /// <summary>
    /// Items of a class held in no hand have no model: null.
    /// </summary>
    public virtual ItemView GetItemViewByType(int type, Transform parent, Vector3 rootLocalScale)
    {
        return null;
    }
}
