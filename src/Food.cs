using UnityEngine;
using core.rpg.attribute;


public class Food : GazItem
{
    private int _foodPoints;

    public Food(int foodPoints)
    {
        this._foodPoints = foodPoints;
    }

    /// <summary>
    /// Returns the points added, or -1 if refused. CURRENT_SATIETY is checked against modified
    /// MAX_SATIETY before use, so a hero already at the cap gets -1 and nothing is added.
    /// </summary>
    public override int useItem(Hero hero, WorldNavigator worldNavigator)
    {
        CanvasUIController canvas = worldNavigator.WorldSceneObjectsAccessor.Canvas;

        if (hero.getAttributeInt(RPGAttribute.CURRENT_SATIETY) >= hero.getModifiedAttribute(RPGAttribute.MAX_SATIETY))
        {
            canvas.showInfoText("Cowboy doesn't need food", 3f);
            return -1;
        }

        hero.addSatiety(_foodPoints);

        if (hero.getAttributeInt(RPGAttribute.CURRENT_SATIETY) >= hero.getModifiedAttribute(RPGAttribute.MAX_SATIETY))
        {
            canvas.showInfoText("You restored all satiety points.", 3f);
        }
        else
        {
         canvas.showInfoText("You restored " + _foodPoints + " satiety points.", 3f);   
        }
        
        return _foodPoints;
    }
}
