using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the internal packer on the inventory grid's fixed width and height and exposes the item
/// left over.
/// </summary>
public class InventoryItemPacker
{
    private InternalInventoryItemPacker ItemPacker;

    public InventoryItemPacker()
    {
        ItemPacker = new InternalInventoryItemPacker();
    }

    public PreviewItem GetExcessItemWidget()
    {
        return ItemPacker.GetExcessPreviewItem();
    }

    public void TryPack(List<PreviewItem> previewItems)
    {
        // An empty list skips packing, so the excess item from the previous pack is still
        // returned.
        if (previewItems.Count == 0)
            return;

        ItemPacker.Init(previewItems);
        ItemPacker.PackItems(InventoryUIUtil.INVENTORY_GRID_WIDTH, InventoryUIUtil.INVENTORY_GRID_HEIGHT);
    }

    public void Pack(List<PreviewItem> previewItems)
    {
        this.TryPack(previewItems);
    }
}
