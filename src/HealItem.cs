using UnityEngine;
using core.rpg.attribute;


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

        // A MEDKIT is limited to DOCTOR heroes. Other heal items skip this check.
        if (this.type == ItemType.MEDKIT)
        {
            if (hero.type != UnitType.DOCTOR)
            {
                canvas.showInfoText("Only Doctor can use medkit", 3f);
                return -1;
            }
        }
        
        // CURRENT_HP is compared with modified MAX_HP. At the cap the item is refused and no
        // squad experience is granted.
        if (hero.getAttributeInt(RPGAttribute.CURRENT_HP) >= hero.getModifiedAttribute(RPGAttribute.MAX_HP))
        {
            canvas.showInfoText("Cowboy health points are already full", 3f);
            return -1;
        }

        hero.heal(_healPoints);

        if (hero.getAttributeInt(RPGAttribute.CURRENT_HP) >= hero.getModifiedAttribute(RPGAttribute.MAX_HP))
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
