/*
 * Fans calls out to a list of PerkManagers so that several managers act as one. Notifications go
 * to every manager. process and processObject chain the value through the managers in list order,
 * isImmune is true if any manager is immune, and getEffectiveAuras concatenates the managers'
 * results.
 */
using core.common.modificator;
using core.rpg.unit;
using com.quarevex;
using com.galmetia.geometry;


namespace core.common.perk.management {
    public class PerkAggregator : PerkManagerBase {
        protected VGVector<PerkManager> _perkManagers;

        public override void onLevelUpPerk(Perk perk) {
            foreach (PerkManager manager in _perkManagers)
                manager.onLevelUpPerk(perk);
        }

        public override void trigger(int triggerType, CoreRPGObject caller) {
            foreach (PerkManager manager in _perkManagers)
                manager.trigger(triggerType, caller);
        }

        public override double process(int attribute, double value) {
            foreach (PerkManager manager in _perkManagers)
                value = manager.process(attribute, value);
            return value;
        }

        public override double processObject(CoreRPGObject obj, int attribute, double value) {
            foreach (PerkManager manager in _perkManagers)
                value = manager.processObject(obj, attribute, value);
            return value;
        }

        public override bool isImmune(int immunity) {
            foreach (PerkManager manager in _perkManagers) {
                if (manager.isImmune(immunity))
                    return true;
            }
            return false;
        }

        public override double getMultiplier(int attribute) {
            // Runs 100 through the managers and returns the change from 100, truncated to an int.
            // If the managers turn 100 into 125.7, the result is 25.
            int val = 100;
            val = (int)process(attribute, val);
            return val - 100;
        }

        public override VGVector<int> getImmunities() {
            return null;
        }

        public override VGVector<Aura> getEffectiveAuras(ObjectInSpace targetUnit, ObjectInSpace auraOwner) {
            VGVector<Aura> result = new VGVector<Aura>();
            foreach (PerkManager manager in _perkManagers) {
                foreach (Aura aura in manager.getEffectiveAuras(targetUnit, auraOwner))
                    result.push(aura);
            }
            return result;
        }

        public override VGVector<Aura> auras {
            get {
                return null;
            }
        }
    }
}
