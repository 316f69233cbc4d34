/*
 * A perk is an RPG object driven by its effect info. Setting info stores the EffectCauseInfo,
 * copies its type, builds a SubEffects ticker for timer sub-effects and runs initConditions. A
 * PerkManager adds the perk, starts it if tickable and then ticks it. Each tick advances the
 * looper, the extra tickables and a tick counter; once past the duration, finishExecution removes
 * the perk from its manager and marks it executed. Perks nest through push, and level changes and
 * execution cascade to sub perks. Owner and target units hold a link to the perk while set,
 * released by clearLinksToUnits.
 */
using core.command;
using core.common.cop;
using core.common.modificator;
using core.common.perk.loopers;
using core.rpg.attribute;
using core.rpg.attribute.info;
using core.rpg.perk;
using core.rpg.unit;
using com.quarevex;
using com.galmetia.app.common;
using com.galmetia.geometry;
using UnityEngine;
using core.common.perk.management;
using core.common.perk.executable;
using core.common.perk.target_processing;
using core.common.perk.target_processing.finder;

namespace core.common.perk {
    public class Perk : CoreRPGObject, IHaveLevel {
        public int perkClass;
        /// <summary>
        /// Set by PerkManager.add and cleared on deletion. The setter below keeps the first manager
        /// it receives.
        /// </summary>
        PerkManager _manager = null;
        protected CoreRPGObject _affectedObject;
        Unit _ownerUnit;
        ObjectInSpace _ownerObjectInSpace;
        Unit _targetUnit;
        /// <summary>
        /// on which kind of trigger perk is working. should be one of the TriggerType consts.
        /// </summary>
        protected int _triggerOn;

        protected int _level = 0;

        protected int _maxLevel = 0;

        /// <summary>
        /// Lifetime in ticks. -1 means there is no time limit, so tick never finishes the perk.
        /// </summary>
        int _duration = -1;

        protected Perk _parent;
        protected VGVector<Perk> _subPerks;

        public bool executed = false;

        PerkLooper _looper;

        /// <summary>
        /// Extra per-tick objects, such as the SubEffects ticker. The list is created on the first
        /// addTickable call.
        /// </summary>
        VGVector<ITickable> _tickables;

        protected EffectCauseInfo _effectInfo;
        SubEffects _subEffects = null;

        /// <summary>
        /// Ticks since onStart. tick compares it with _duration before incrementing it.
        /// </summary>
        protected int _currentTick = 0;

        /// <summary>
        /// When true, setting the owner or target calls addLink or removeLink on that unit. When
        /// false, no links are made.
        /// </summary>
        protected bool _preventUnitDeletion = true;

        public Perk() { }

        public override void destroy() {
            if (_subPerks != null) {
                for (int i = 0; i < _subPerks.Length; i++) {
                }
            }
            clearLinksToUnits();
        }

        /// <summary>
        /// Releases both unit links. Called from destroy, when PerkManager.tick drops a finished
        /// perk, and right after an instant effect in applyEffect.
        /// </summary>
        public void clearLinksToUnits() {
            if (_ownerUnit != null) {
                removeLinkToUnit(_ownerUnit);
                _ownerUnit = null;
            }
            if (_targetUnit != null) {
                removeLinkToUnit(_targetUnit);
                _targetUnit = null;
            }
        }

        /// <summary>
        /// invoke on every sub effect with matching trigger type.
        /// </summary>
        /// <param name="type"></param>
        protected void dispatchTrigger(int type)
        {
            // Without effect info there are no sub-effects to scan.
            if (_effectInfo == null)
                return;

            foreach (EffectCauseInfo effectInfo in _effectInfo.effects)
            {
                int triggerType = effectInfo.attributes.getInt(RPGAttribute.TRIGGER_ON);
                // TRIGGER_ON of a sub-effect holds its trigger type. A value of -1 also counts
                // as PARENT_EXECUTION.
                bool doubleCondition = ((type == TriggerType.PARENT_EXECUTION) && (triggerType == -1));
                if ((triggerType == type) || doubleCondition)
                {
                    tryAddSecondaryEffect(effectInfo);
                }
            }
        }

        public void tryAddSecondaryEffect(EffectCauseInfo effectInfo) {
        }

        /// <summary>
        /// Adds the attribute's increment for every level above the first
        /// </summary>
        /// <returns>The modified attribute.</returns>
        /// <param name="attribute">Attribute.</param>
        /// <param name="value">Value.</param>
        protected override double innateModification(int attribute, double value) {
            if (_effectInfo != null) {
                double inc = _effectInfo.increments.getValue(attribute);
                // A result of -1 from getValue means the attribute has no increment, so the base
                // modification applies instead. Base 10 with increment 2 gives 10 at level 1 and
                // 14 at level 3. At level 0 the result drops one increment below the base.
                if (inc != -1) {
                    return value + inc * (_level - 1);
                }
            }
            return base.innateModification(attribute, value);
        }

        protected virtual void initConditions() { }

        /// <summary>
        /// Gathers sub-effects whose TRIGGER_ON is TIMER into one SubEffects ticker. Nothing is
        /// created when there are none. Requires _effectInfo to be set.
        /// </summary>
        void initSubEffects() {
            VGVector<EffectCauseInfo> subEffects = null;
            foreach (EffectCauseInfo effect in _effectInfo.effects) {
                if ((int)effect.attributes.getValue(RPGAttribute.TRIGGER_ON) == TriggerType.TIMER) {
                    if (subEffects == null)
                        subEffects = new VGVector<EffectCauseInfo>();
                    subEffects.push(effect);
                }
            }
            if (subEffects != null) {
                // Registering the ticker as a tickable also makes the tickable property return
                // true for this perk.
                _subEffects = new SubEffects(this, subEffects);
                addTickable(_subEffects);
            }
        }

        /// <summary>
        /// Order per tick: the looper, which may execute the perk, then the extra tickables, then
        /// the duration check.
        /// </summary>
        public virtual void tick() {
            if (_looper != null)
                _looper.tick();

            if (_tickables != null) {
                foreach (ITickable tickable in _tickables) {
                    tickable.tick();
                }
            }
            if (_duration != -1) {
                // With duration 3 the perk finishes on the fifth tick, when the counter is 4. The
                // counter starts at 0 and is incremented after the check.
                if (_currentTick > _duration)
                    finishExecution();
            }
            _currentTick++;
        }

        /// <summary>
        /// PerkManager.add uses this to decide whether to tick and start the perk.
        /// </summary>
        public virtual bool tickable {
            get {
                return _looper != null || _tickables != null || _duration != -1;
            }
        }

        public virtual int level {
            get {
                return _level;
            }
            set {
                // The same value is assigned to every sub perk, recursively.
                _level = value;
                if (_subPerks != null) {
                    foreach (Perk perk in _subPerks) {
                        perk.level = value;
                    }
                }
            }
        }


        /// <summary>
        /// The manager's deletePerk runs first, then the manager reference is dropped. executed is
        /// set even when there is no manager, and PerkManager.tick reads it to drop the perk from
        /// its tick list.
        /// </summary>
        public void finishExecution() {
            if (_manager != null) {
                _manager.deletePerk(this);
                _manager = null;
            }
            executed = true;
        }

        public virtual bool levelUp() {
            bool result = false;
            // A _maxLevel of 0 means no cap. Sub perks level up whether or not this perk did, and
            // their results do not affect the return value.
            if ((_level < _maxLevel) || (_maxLevel == 0)) {
                _level += 1;
                result = true;
            }
            if (_subPerks != null) {
                foreach (Perk perk in _subPerks) {
                    perk.levelUp();
                }
            }
            return result;
        }

        public virtual bool levelDown() {
            bool result = false;
            // The level stops at 0. Sub perks are still levelled down when this perk is already at
            // 0.
            if (_level > 0) {
                _level -= 1;
                result = true;
            }
            if (_subPerks != null) {
                foreach (Perk perk in _subPerks) {
                    perk.levelDown();
                }
            }
            return result;
        }
        
        public virtual CoreRPGObject affectedObject {
            get {
                return _affectedObject;
            }
            set {
                _affectedObject = value;
            }
        }

        public virtual Unit ownerUnit {
            get {
                return _ownerUnit;
            }
            set {
                // Changing units moves the link: the old unit's link is removed before the new
                // unit gets one. Assigning the same unit does nothing.
                if (_ownerUnit != value) {
                    if (_ownerUnit != null)
                        removeLinkToUnit(_ownerUnit);

                    _ownerUnit = value;

                    if (_ownerUnit != null)
                        addLinkToUnit(_ownerUnit);
                }
            }
        }

        public int triggerOn {
            get { return _triggerOn; }
        }

        public virtual Unit targetUnit {
            get {
                return _targetUnit;
            }
            set {
                if (_targetUnit != value) {
                    if (_targetUnit != null)
                        removeLinkToUnit(_targetUnit);
                    _targetUnit = value;
                    if (_targetUnit != null)
                        addLinkToUnit(_targetUnit);
                }
            }
        }

        public Perk parent {
            get {
                return _parent;
            }
            set {
                _parent = value;
            }
        }

        public VGVector<Perk> subPerks {
            get {
                return _subPerks;
            }
        }

        public PerkLooper looper {
            get { return _looper; }
            set {
                _looper = value;
                // The looper reads its wave settings from this perk immediately, so the attributes
                // must be ready and the value must not be null.
                _looper.perk = this;
            }
        }

        public virtual bool isEnvironment {
            get {
                return hasTag(PerkTag.ENVIRONMENT_EFFECT);
            }
        }

        /// <summary>
        /// is the end condition is checked
        /// </summary>
        /// <returns></returns>
        public virtual bool isConditionDone() {
            // True only when every ancestor also reports done. The base perk has no condition of
            // its own.
            if (_parent != null && !_parent.isConditionDone())
                return false;
            return true;
        }

        /// <summary>
        /// The base returns 0 whatever the input. PerkManager chains this call across modifier
        /// perks, so subclasses supply the actual transform.
        /// </summary>
        public virtual double process(double value) {
            return 0;
        }

        public int duration {
            get {
                return _duration;
            }
        }

        public virtual void execute() {
            if (_subPerks != null) {
                foreach (Perk perk in _subPerks) {
                    // Only sub perks of class EXECUTABLE run. The PARENT_EXECUTION dispatch below
                    // happens only when sub perks exist.
                    if (perk.perkClass == PerkClass.EXECUTABLE) {
                        perk.execute();
                    }
                }
                dispatchTrigger(TriggerType.PARENT_EXECUTION);
            }
        }

        public EffectCauseInfo effectInfo {
            get { return _effectInfo; }
        }

        public PerkManager manager {
            get {
                return _manager;
            }
            set {
                // The first non-null manager sticks. Another non-null value is ignored while one
                // is set, and null clears it.
                if (_manager == null)
                    _manager = value;
                else if (value == null)
                    _manager = null;
            }
        }
        /// <summary>
        /// Makes this perk the sub perk's parent. The list is created on first use.
        /// </summary>
        public void push(Perk subPerk) {
            if (_subPerks == null)
                _subPerks = new VGVector<Perk>();
            subPerk.parent = this;
            _subPerks.push(subPerk);
        }

        public ObjectInSpace ownerObjectInSpace {
            get { return _ownerObjectInSpace; }
            set { _ownerObjectInSpace = value; }
        }

        public virtual void onCompleteExecution() {
        }

        public void addTickable(ITickable value) {
            if (_tickables == null)
                _tickables = new VGVector<ITickable>();
            _tickables.push(value);
        }

        public override InfoWithAttributes info {
            set {
                base.info = value;
                // Must come before initSubEffects, which reads _effectInfo.effects. The value must
                // be an EffectCauseInfo, or the cast throws.
                _effectInfo = (EffectCauseInfo)value;
                _type = _effectInfo.type;
                initSubEffects();
                initConditions();
               
            }
        }

        /// <summary>
        /// Rewinds the looper and the tick counter so that a restart begins at tick 0.
        /// </summary>
        public virtual void onStart() {
            if (_looper != null)
                _looper.resetCounters();
            _currentTick = 0;
        }

        /// <summary>
        /// Called by PerkManager.add for tickable perks and by applyEffect for perks without a
        /// duration.
        /// </summary>
        public void start() {
            onStart();
            dispatchTrigger(TriggerType.PARENT_EXECUTION);
        }

        public void initDuration() {
            // DURATION, truncated to an int.
            _duration = (int)getModifiedAttribute(RPGAttribute.DURATION);
        }

        public void initLooper() {
            // NUM_WAVES is the wave count and WAVES_PERIOD the period. With no duration set it becomes
            // (waves + 1) * period: 3 waves of period 10 give 40 ticks.
            if (getAttributeInt(RPGAttribute.NUM_WAVES) > 0) {
                // Assigning through the property binds the looper to this perk, which reads
                // NUM_WAVES and WAVES_PERIOD right away.
                looper = new TickCounterLooper();
                // A duration already set by initDuration takes precedence, so initDuration must
                // run first for it to count.
                if (_duration == -1)
                    _duration = (getAttributeInt(RPGAttribute.NUM_WAVES) + 1) * getAttributeInt(RPGAttribute.WAVES_PERIOD);
            }
        }

        protected virtual void applyEffect(Perk perk) {
            // A perk without a duration acts once. It is started, the owner is told it was
            // deleted, and its unit links are released without it ever joining a manager.
            // Otherwise it goes to a unit's perk manager.
            if (perk.duration == -1) {
                perk.start();
                if (_ownerUnit != null)
                    _ownerUnit.onPerkDeleted(perk);    
                perk.clearLinksToUnits();
                return;
            }
            applyEfectToTarget(perk);
        }

        protected void applyEfectToTarget(Perk effect) {
            // Goes to the owner when there is no target or the effect info carries tag SELF. The
            // owner must then be set.
            if ((_targetUnit == null) || (effect.effectInfo.attributes.hasTag(PerkTag.SELF)))
            {
                _ownerUnit.perkManager.add(effect);
            }else
            {
                _targetUnit.perkManager.add(effect);
            }
        }

        public void trigger(CoreRPGObject caller) {

        }

        /// <summary>
        /// returns value from single in length.
        /// </summary>
        /// <returns></returns>
        public double random() {
            // Uses the controlled random source when one is set. Otherwise it logs and falls back
            // to VGMath.random.
            if (_controlledRandom == null) {
                Debug.Log("some sh*t happened, no random set ;(");
                return VGMath.random();
            }
            return _controlledRandom.random();
        }

        protected void addLinkToUnit(Unit unit) {
            if (_preventUnitDeletion)
                unit.addLink(this);
        }

        protected void removeLinkToUnit(Unit unit) {
            if (_preventUnitDeletion)
                unit.removeLink(this);
        }
    }
}
