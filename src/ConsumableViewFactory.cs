using UnityEngine;


public class ConsumableViewFactory : ItemViewFactory
{
    [SerializeField] private IntSpriteDictionary itemUiIcons;

    /// <summary>
    /// A missing icon falls back to the PUMPKIN icon. If that is also absent, null is returned.
    /// </summary>
    public override Sprite getItemUIIcon(int type)
    {
        Sprite sprite;
        this.itemUiIcons.TryGetValue(type, out sprite);

        if (sprite == null)
        {
            this.itemUiIcons.TryGetValue(ItemType.PUMPKIN, out sprite);
        }

        return sprite;
    }

    public override InventoryItemSlotView GetInventoryItemView(GazItem item, Transform parent)
    {
        InventoryItemSlotView view = GameObject.Instantiate(this.InvetoryItemViewPrefab, parent);
        view.init(item, getItemUIIcon(item.type));
        return view;
    }
}
