using core.common.perk;
using core.rpg.attribute;
using com.quarevex;

namespace core.common.perk.loopers
{
    public class PerkLooper : VGObject
    {
        protected Perk _perk;

        protected int _numWaves;

        protected int _wavesPeriod;

        /// <summary>
        /// Waves are counted from 1.
        /// </summary>
        protected int _currentWave = 1;

        public PerkLooper() { }

        public virtual void tick() { }

        public virtual void resetCounters()
        {
            _currentWave = 1;
        }

        public Perk perk {
            get { return _perk; }
            set
            {
                _perk = value;
                // Wave count is NUM_WAVES. The period, WAVES_PERIOD, is read only with more
                // than one wave and stays 0 otherwise.
                _numWaves = (int)_perk.getModifiedAttribute(RPGAttribute.NUM_WAVES);
                if (_numWaves > 1)
                    _wavesPeriod = (int)_perk.getModifiedAttribute(RPGAttribute.WAVES_PERIOD);
            }
        }
    }
}
