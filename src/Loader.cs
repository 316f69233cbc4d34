/*
 * Keeps the world navigator it is given; loadLastSave has an empty body.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;



public class Loader
{
    private WorldNavigator _worldNavigator;


    public Loader(WorldNavigator worldNavigator)
    {
        this._worldNavigator = worldNavigator;
    }

   public void loadLastSave() 
   {
   }
  
}
