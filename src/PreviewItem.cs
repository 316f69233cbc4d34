using UnityEngine;

/// <summary>
/// Wraps an item with its inventory footprint for packing. Width and height are copied from the
/// item once, at construction, and the packer writes the placed grid position.
/// </summary>
public class PreviewItem
{
    private GazItem _item;
    private float _width;
    private float _height;
    private Vector2 position;
    private IInventoryItemSlot inventoryItemView;

    public PreviewItem(GazItem item)
    {
        _item = item;
        
        _width = _item.InventoryWidth;
        _height = _item.InventoryHeight;
    }

    public GazItem Item
    {
        get 
        { 
            return _item; 
        } 

        // Replacing the item leaves Width and Height at the old item's values.
        set 
        { 
            _item = value; 
        }
    }

    public float Width
    {
        get
        {
            return _width;
        }
        set
        {
            _width = value;
        }
    }

    public float Height
    {
        get
        {
            return _height;
        }
        set
        {
            _height = value;
        }
    }

    public Vector2 Position
    {
        get
        {
            return position;
        }
        set
        {
            position = value;
        }
    }
}
