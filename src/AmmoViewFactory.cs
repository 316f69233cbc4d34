using UnityEngine;

/// <summary>
/// The factory of the ammo items' views: icons keyed by ammo type.
/// </summary>
public class AmmoViewFactory : ItemViewFactory
{
    [SerializeField] private IntSpriteDictionary ammoUiIcons;

    public override Sprite getItemUIIcon(int type)
    {
        Sprite sprite;
        ammoUiIcons.TryGetValue(type, out sprite);
        return sprite;
    }

    public override InventoryItemSlotView GetInventoryItemView(GazItem item, Transform parent)
    {
        InventoryItemSlotView view = Instantiate(InvetoryItemViewPrefab, parent);
        view.init(item, getItemUIIcon(item.type));
        return view;
    }
}
