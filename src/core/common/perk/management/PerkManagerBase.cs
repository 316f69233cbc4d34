/*
 * Defines the perk-manager members shared by PerkManager and PerkAggregator, with neutral
 * defaults. process and processObject return the value unchanged and isImmune returns false. The
 * members that return lists or auras give null, not an empty list, unless overridden.
 */
using core.common.modificator;
using core.common.perk;
using core.rpg.unit;
using com.quarevex;
using com.galmetia.geometry;

namespace core.common.perk.management {
    public class PerkManagerBase : VGObject {
        public virtual void onLevelUpPerk(Perk perk) { }

        /// <summary>
        /// Triggers the events with corresponding triggerOn value
        /// </summary>
        /// <param name="triggerType">Trigger type.</param>
        /// <param name="caller">Caller.</param>
        public virtual void trigger(int triggerType, CoreRPGObject caller) { }

        public virtual double process(int attribute, double value) { return value; }

        public virtual double processObject(CoreRPGObject obj, int attribute, double value) {
            return value;
        }

        public virtual VGVector<Aura> getEffectiveAuras(ObjectInSpace targetUnit, ObjectInSpace auraOwner) {
            return null;
        }

        public virtual bool isImmune(int immunity) {
            return false;
        }

        public virtual VGVector<int> getImmunities() {
            return null;
        }

        public virtual double getMultiplier(int attribute) {
            // Returns 1.0 here, while both overrides return a difference from 100, where no change
            // gives 0.
            return 1.0;
        }

        public virtual VGVector<Aura> auras {
            get {
                return null;
            }
        }
    }
}
