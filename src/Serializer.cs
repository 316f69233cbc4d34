/*
 * Keeps the world navigator it is given; saveGame has an empty body.
 */
using UnityEngine;


public class Serializer
{
    private WorldNavigator _worldNavigator;
    
    public Serializer(WorldNavigator worldNavigator)
    {
        this._worldNavigator = worldNavigator;
    }



    public void saveGame()
    {
    }
    

   
}
