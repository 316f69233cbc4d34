/*
 * Packs a list of preview items into a W by H area with a TreeNode split tree and writes each
 * placed item's Position. Init stores the list, records the largest item width and height, then
 * sorts the list in place, largest first. PackItems must follow Init. Each PackItems call builds a
 * new tree and places items in sorted order until one fails to fit, and that item is kept as the
 * excess item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InternalInventoryItemPacker
{
    private TreeNode TreeStart;
    private List<PreviewItem> resultPreviewItems = new List<PreviewItem>();
    private float MinWidth;
    private float MinHeight;
    private PreviewItem ExcesspreviewItem;
    /// <summary>
    /// Same list object that was passed to Init; List.Sort reorders it in place, so the caller's
    /// list is reordered too.
    /// </summary>
    private List<PreviewItem> CurrentPreviewItems;

    public void Init(List<PreviewItem> previewItems)
    {
        CurrentPreviewItems = previewItems;
        PreparePreviewItems();
    }

    private void AddPreviewItem(float X, float Y, PreviewItem previewItem)
    {
        previewItem.Position = new Vector2(X, Y);
        resultPreviewItems.Add(previewItem);
    }
    
    public void PackItems(float W, float H)
    {
        TreeStart = new TreeNode();
        TreeStart.SetRect(new TreeNode.Rectangle(0F, 0F, W, H));
        // Earlier placements are dropped, so each call starts from an empty area.
        resultPreviewItems.Clear();
        TreeNode treeNode = null;
        PreviewItem previewItem = null;
        ExcesspreviewItem = null;

        for (
            IEnumerator<PreviewItem> enumerator = CurrentPreviewItems.GetEnumerator();
            enumerator.MoveNext();
            )
        {
            previewItem = enumerator.Current;
            treeNode = TreeStart.Insert(previewItem);

            if (treeNode != null)
            {
                TreeNode.Rectangle rectangle = treeNode.GetRect();

                AddPreviewItem(rectangle.X, rectangle.Y, previewItem);
                    
                continue;
            }
            
            // Packing stops at the first item that fits nowhere. That item becomes the excess
            // item, later items get no position, and items placed before it keep the positions
            // just written.
            ExcesspreviewItem = previewItem;
            break;
        }
    }

    private void PreparePreviewItems()
    {
        for (IEnumerator<PreviewItem> enumerator = CurrentPreviewItems.GetEnumerator();
             enumerator.MoveNext();)
        {
            PreviewItem previewItem = enumerator.Current;
            this.UpdateMinDimensions(previewItem);
        }

        // sort all the current PreviewItems by area
        CurrentPreviewItems = SortByArea(CurrentPreviewItems);
    }
    
    private void UpdateMinDimensions(PreviewItem previewItem)
    {
        // Raises the stored values to the largest width and height seen so far; they are not reset
        // between Init calls.
        if (previewItem.Width > MinWidth)
        {
            MinWidth = previewItem.Width;
        }

        if (previewItem.Height > MinHeight)
        {
            MinHeight = previewItem.Height;
        }
    }
    
    private List<PreviewItem> SortByArea(List<PreviewItem> list)
    {
        list.Sort(new Comparison<PreviewItem>((PreviewItem previewItem1, PreviewItem previewItem2) =>
        {
            // The sort key is width times height times the squared aspect ratio, sorted
            // descending. A 1x3 item scores 1*3*3*3 = 27 and goes before a 2x2 item, which scores
            // 2*2*1*1 = 4.
            float val1 = previewItem1.Height > previewItem1.Width ? previewItem1.Height / previewItem1.Width : previewItem1.Width / previewItem1.Height;
            float val2 = previewItem2.Height > previewItem2.Width ? previewItem2.Height / previewItem2.Width : previewItem2.Width / previewItem2.Height;
                
            float area1 = previewItem1.Width * previewItem1.Height * val1 * val1;
            float area2 = previewItem2.Width * previewItem2.Height * val2 * val2;

            if (area1 < area2)
            {
                return 1;
            }

            if (area1 == area2)
            {
                return 0;
            }

            return -1;
        }));

        return list;
    }

    public PreviewItem GetExcessPreviewItem()
    {
        return ExcesspreviewItem;
    }

    public void SetExcessPreviewItem(PreviewItem val)
    {
        ExcesspreviewItem = val;
    }
}
