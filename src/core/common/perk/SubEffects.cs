using core.rpg.attribute;
using com.galmetia.app.common;
using com.quarevex;

namespace core.common.perk {
    /// <summary>
    /// Fires each timer sub-effect on the tick whose counter equals its EFFECT_TIME. The counter
    /// starts at 0 and only grows, so each fires at most once and a negative value never fires.
    /// </summary>
    public class SubEffects : VGObject, ITickable {
        Perk _parent;
        VGVector<EffectCauseInfo> _tickCounterEffects;
        int _counter = 0;
        EffectCauseInfo _effectInfo;

        public SubEffects(Perk parent, VGVector<EffectCauseInfo> effects) {
            _parent = parent;
            _effectInfo = (EffectCauseInfo)parent.info;
            _tickCounterEffects = effects;
        }

        public void destroy() {

        }

        public void tick() {
            if (_tickCounterEffects == null)
                return;
            int len = _tickCounterEffects.Length;
            for (int i = 0; i < len; i++) {
                AttributeList attributes = _tickCounterEffects.get(i).attributes;
                if (_counter == attributes.getInt(RPGAttribute.EFFECT_TIME)) {
                    _parent.tryAddSecondaryEffect(_tickCounterEffects.get(i));
                }
            }
            _counter++;
        }
    }
}
