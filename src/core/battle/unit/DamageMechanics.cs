/*
 * Holds the single DamageMechanics that every BattleUnit.tryDealDamage call uses. The base returns
 * null, so instance must be set to a subclass such as GazDamageMechanics.
 */
using UnityEngine;

namespace core.battle.unit
{
   public class DamageMechanics : com.quarevex.VGObject
   {
      static DamageMechanics _instance;

      public virtual AttackResult tryDealDamage(BattleUnit targetUnit, common.perk.Perk perk)
      {
         return null;
      }

       public static DamageMechanics instance
       {
           get
           {
               return _instance;
           }
           set
           {
               _instance = value;
           }
       }
   }
}
