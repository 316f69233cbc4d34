using UnityEngine;


public class HealItem : GazItem
{
    private int _healPoints;

    public HealItem(int healPoints)
    {
        this._healPoints = healPoints;
    }

    public override int useItem(Hero hero, WorldNavigator worldNavigator)
    {
        CanvasUIController canvas = worldNavigator.WorldSceneObjectsAccessor.Canvas;

        // Type 310 is limited to heroes of type 2. Other heal items skip this check.
        if (this.type == 310)
        {
            if (hero.type != 2)
            {
                canvas.showInfoText("Only Doctor can use medkit", 3f);
                return -1;
            }
        }
        
        // Attribute 1 is compared with modified attribute 2. At the cap the item is refused and no
        // squad experience is granted.
        if (hero.getAttributeInt(1) >= hero.getModifiedAttribute(2))
        {
            canvas.showInfoText("Cowboy health points are already full", 3f);
            return -1;
        }

        hero.heal(_healPoints);

        if (hero.getAttributeInt(1) >= hero.getModifiedAttribute(2))
        {
            canvas.showInfoText("You restored all health points.", 3f);
        }
        else
        {
            canvas.showInfoText("You restored " + _healPoints + " health points.", 3f);
        }
      
        // Squad experience is granted only after a heal that actually ran.
        ExpManager.addExpLimitedByLevelToSquad(worldNavigator.UnitsController.Cowboys, 5, 30);

        return _healPoints;
    }
}
