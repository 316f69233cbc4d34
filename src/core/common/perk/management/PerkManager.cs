/*
 * Holds a unit's perks and indexes them: immunity perks in a list, modifier perks by attribute,
 * triggered perks by trigger type, and tickable perks in a tick list. add indexes only leaf perks,
 * recursing into sub perks, and deletePerk reverses this; both notify the owner unit before and
 * after. tick runs the tickable perks and drops the executed ones. process passes values through
 * the modifier chain.
 */
using core.common.modificator;
using core.rpg.unit;
using com.quarevex;
using core.common.perk.executable;
using UnityEngine;
using com.galmetia.geometry;

namespace core.common.perk.management {
    public class PerkManager : PerkManagerBase {

        private VGVector<ImmunityPerk> _immunityPerks = null;

        private VGVector<Perk> _tickable = null;

        protected VGVector<Perk> _allPerks;
        protected VGVector<Aura> _auras;
        protected VGVector<Perk> _activeAurasEffects;
        protected PerkMap _activeAurasModifiers;
        protected PerkMap _triggers;
        protected PerkMap _modifiers;

        public void destroy() {
            foreach (Perk perk in _allPerks) {
                perk.manager = null;
            }
        }

        public void add(Perk perk) {
            if (perk.ownerUnit != null)
                perk.ownerUnit.beforePerkAdded(perk);
            // A parent with sub perks is only listed in _allPerks; its leaves are indexed by the
            // recursive add.
            if (perk.subPerks != null) {
                foreach (Perk perkLocal in perk.subPerks)
                    add(perkLocal);
            } else {
                // Immunity and modifier indexing are exclusive. A perk of any class may also be
                // triggered or tickable.
                if (perk.perkClass == PerkClass.IMMUNITY) {
                    _immunityPerks.push((ImmunityPerk)perk);
                } else if (perk.perkClass == PerkClass.MODIFIER) {
                    addModifier(perk);
                }

                if (perk.triggerOn != TriggerType.NONE)
                    addTrigger(perk);

                // The indexOf check keeps a perk from being ticked twice. start resets its
                // counters at the moment it begins ticking.
                if (perk.tickable && _tickable.indexOf(perk) == -1) {
                    _tickable.push(perk);
                    perk.start();

                }

            }
            _allPerks.push(perk);
            // Re-sorted on every add so that _allPerks stays in ascending type order.
            _allPerks.sort(sortingFunction);
            // A perk already owned by another manager keeps that manager, because the setter
            // ignores a non-null value while one is set. Only this log records the attempt.
            if (perk.manager != null) {
                Debug.Log("wtf? trying add to multiple PrkMngr");
            }
            perk.manager = this;
            if (perk.ownerUnit != null)
                perk.ownerUnit.onPerkAdded(perk);
        }

        private static int sortingFunction(Perk a, Perk b) {
            // Negative when a has the lower type, which puts a first.
            return a.type - b.type;
        }

        private void addModifier(Perk perk) {
            ModifierPerk p = (ModifierPerk)perk;
            // The perk's attribute must be one of the map's keys, since getByKey returns null
            // otherwise.
            _modifiers.getByKey(p.attribute).push(perk);
        }

        private void addTrigger(Perk perk) {
            // The perk's trigger type must be one of the map's keys, since getByKey returns null
            // otherwise.
            _triggers.getByKey(perk.triggerOn).push(perk);
        }

        private void removeTrigger(Perk perk) {
            VGVector<Perk> perkList = _triggers.getByKey(perk.triggerOn);
            int index = perkList.indexOf(perk);
            perkList.splice(index, 1);
        }

        public void tick() {

            // length is cached, so perks added to the tick list during this loop are not ticked
            // until the next call.
            int length = _tickable.Length;
            for (int i = 0; i < length; i++) {
                Perk perk = _tickable.get(i);
                perk.tick();
                // finishExecution has already run deletePerk. The perk is dropped from the tick
                // list here, and i and length step back so that the next perk is not skipped.
                if (perk.executed) {
                    perk.onCompleteExecution();
                    _tickable.splice(i, 1);
                    i--;
                    length--;
                    perk.clearLinksToUnits();
                }
            }
        }

        public override void onLevelUpPerk(Perk perk) {
            // Executes the given perk only if its own trigger is LEVEL_UP_PERK.
            if (perk.triggerOn == TriggerType.LEVEL_UP_PERK) {
                perk.execute();
            }
        }

        public override void trigger(int triggerType, CoreRPGObject caller) {
            VGVector<Perk> perkList = _triggers.getByKey(triggerType);
            // Every perk indexed under the trigger type receives trigger(caller).
            foreach (Perk perk in perkList) perk.trigger(caller);
        }

        /// <summary>
        /// Own modifiers run first, then active aura modifiers, each taking the previous output. On
        /// 10, a modifier adding 5 followed by one doubling gives 30.
        /// </summary>
        public override double process(int attribute, double value) {
            VGVector<Perk> perkList = _modifiers.getByKey(attribute);
            if (perkList != null) {
                foreach (Perk perk in perkList) {
                    value = perk.process(value);
                }
            }

            perkList = _activeAurasModifiers.getByKey(attribute);
            if (perkList != null) {
                foreach (Perk perk in perkList) {
                    value = perk.process(value);
                }
            }
            return value;
        }

        /// <summary>
        /// Unlike process, aura modifiers are skipped. Each modifier's affectedObject is set to obj
        /// before it runs and stays set afterwards.
        /// </summary>
        public override double processObject(CoreRPGObject obj, int attribute, double value) {
            VGVector<Perk> perkList = _modifiers.getByKey(attribute);
            if (perkList != null) {
                foreach (Perk perk in perkList) {
                    perk.affectedObject = obj;
                    value = perk.process(value);
                }
            }
            return value;
        }

        public override VGVector<Aura> getEffectiveAuras(ObjectInSpace targetUnit, ObjectInSpace auraOwner) {
            VGVector<Aura> result = new VGVector<Aura>();
            foreach (Aura aura in _auras) {
                if (aura.isEffective(targetUnit, auraOwner))
                    result.push(aura);
            }
            return result;
        }

        public override bool isImmune(int immunity) {
            // Returns true at the first immunity perk whose code matches.
            foreach (ImmunityPerk perk in _immunityPerks) {
                if (perk.getImmunity() == immunity) {
                    return true;
                }
            }
            return false;
        }

        public override VGVector<int> getImmunities() {
            VGVector<int> result = new VGVector<int>();
            foreach (ImmunityPerk perk in _immunityPerks) {
                result.push(perk.getImmunity());
            }
            return result;
        }

        /// <summary>
        /// The same chain as process but with own modifiers only, starting from 100 and returning
        /// the difference. A modifier adding 20 percent gives 20. The attribute must be one of the
        /// map's keys.
        /// </summary>
        public override double getMultiplier(int attribute) {
            VGVector<Perk> perkList = _modifiers.getByKey(attribute);
            double result = 100;
            foreach (Perk perk in perkList) {
                result = perk.process(result);
            }
            return result - 100;
        }

        public override VGVector<Aura> auras {
            get {
                return _auras;
            }
        }

        /// <summary>
        /// Undoes the index entries made by add, for sub perks still in this manager recursively. The
        /// owner is told before and after.
        /// </summary>
        public void deletePerk(Perk perk) {
            if (perk.ownerUnit != null)
                perk.ownerUnit.beforePerkDeleted(perk);
            if (perk.subPerks != null) {
                // Only sub perks this manager still owns are deleted, so ones already removed are
                // skipped.
                foreach (Perk perkLocal in perk.subPerks)
                    if (perkLocal.manager == this)
                        deletePerk(perkLocal);
            } else if (perk.perkClass == PerkClass.IMMUNITY) {
                ImmunityPerk immunity = (ImmunityPerk)perk;
                _immunityPerks.splice(_immunityPerks.indexOf(immunity), 1);
            } else if (perk.perkClass == PerkClass.MODIFIER) {
                ModifierPerk p = (ModifierPerk)perk;
                VGVector<Perk> perkList = _modifiers.getByKey(p.attribute);
                int index = perkList.indexOf(perk);
                perkList.splice(index, 1);
            }

            // Mirrors add: parents with sub perks were never indexed by trigger.
            if (perk.subPerks == null && perk.triggerOn != TriggerType.NONE) {
                removeTrigger(perk);
            }
            // The tick list is not touched here; tick drops a perk from it once its executed flag
            // is set.
            _allPerks.splice(_allPerks.indexOf(perk), 1);
            perk.manager = null;

            if (perk.ownerUnit != null)
                perk.ownerUnit.onPerkDeleted(perk);
        }
    }
}
