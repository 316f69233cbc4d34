/*
 * After base setup, may give the zombie's hero one random generated item.
 */
using core.common.team;
using UnityEngine;

//for spawning zombie on battle cell
public class ZombieUnitView : UnitView {
    public override void Init(Hero hero, TeamPlayer teamPlayer, Vector3 position) {        
        base.Init(hero, teamPlayer, position);

        // Next(0, 3) - 1 yields -1, 0 or 1, so the loop adds at most one item.
        int itemCount = _worldNavigator.SeedRandom.Next(0, 3) - 1;       
        for (int i = 0; i < itemCount; i++) {
            int type = _worldNavigator.ItemProbabilisticGenerator.generate();
            int itemClass = ItemUtils.getItemClassByType(type);
            GazItem item = _worldNavigator.generateItem(type, itemClass, -1);
            _hero.inventory.itemManager.push(item);
        }
    }
}
