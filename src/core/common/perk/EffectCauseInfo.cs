/*
 * Info record that, after its base fields, carries a list of effect type ids read from a Pack and
 * resolves them into EffectCauseInfo objects through EffectCOP.instance. Resolution happens on the
 * first read of effects and is cached, so EffectCOP.instance must already hold the records by
 * then, and later changes to it are not seen.
 */
using com.galmetia.utils.serialization;
using com.quarevex;
using core.rpg.attribute.info;

namespace core.common.perk
{
    public class EffectCauseInfo : GrowingStatsTaggedInfo
    {
        private VGVector<int> _effectTypes;
        private VGVector<EffectCauseInfo> _effects;

        public EffectCauseInfo()
        {
            _effectTypes = new VGVector<int>();
        }

        public override void deserialize(Pack pack)
        {
            base.deserialize(pack);
            // Wire layout after the base fields: a short count followed by that many int type ids.
            var effectsCount = pack.getShort();
            for (int i = 0; i < effectsCount; i++)
            {
                _effectTypes.push(pack.getInt());
            }
        }

        public VGVector<EffectCauseInfo> effects
        {
            get
            {
                if (_effects == null)
                {
                    _effects = new VGVector<EffectCauseInfo>();
                    foreach (var type in _effectTypes)
                    {
                        // Unknown types become null entries rather than being skipped.
                        _effects.push(EffectCOP.instance.getEffectInfo(type));
                    }
                }
                return _effects;
            }
        }
    }
}
