/*
 * Base inventory item holding a display name and an inventory footprint whose x and y double as
 * width and height. The default useItem only shows the name for five seconds and returns -1, the
 * same value Food and HealItem return when a use is refused.
 */
using System;
using UnityEngine;
using Random = System.Random;




 public class GazItem : core.common.item.Item
{
  
    private Vector2 _sizeDelta = new Vector2(0, 0);
    protected string _name = "";
    

    public GazItem()
    {
  
        
    }

    public Vector2 SizeDelta
    {
        get => _sizeDelta;
        set => _sizeDelta = value;
    }

    public float InventoryWidth {get => _sizeDelta.x; set => _sizeDelta.x = value;}
    public float InventoryHeight {get => _sizeDelta.y; set => _sizeDelta.y = value;}

    

    public virtual int useItem(Hero hero, WorldNavigator worldNavigator)
    {
        
        worldNavigator.WorldSceneObjectsAccessor.Canvas.showInfoText(_name,5.0f);
        
        return -1;
    }

    public string Name
    {
        get => _name;
        set => _name = value;
    }
    
}
