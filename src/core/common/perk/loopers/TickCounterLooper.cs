/*
 * Executes its perk on a tick schedule: ANIMATION_DELAY ticks after the start for the first wave,
 * then once every wave period. The perk is finished after the last wave.
 */
using core.rpg.attribute;
using core.common.perk;
using com.quarevex;

namespace core.common.perk.loopers {
    public class TickCounterLooper : PerkLooper {
        private int _nextActivationTime;
        private int _counter = -1;

        public TickCounterLooper() {
        }

        public override void tick() {
            // A counter of -1 means a new wait begins, so the next activation time is recomputed
            // and counting restarts at 0. With a delay of 2 the perk executes on the third tick,
            // and with 0 on the first.
            if (_counter == -1)
                updateNextActivationTime();
            _counter++;
            if (_counter == _nextActivationTime) {
                _perk.execute();
                // After the last wave the perk is finished unless it is already marked executed.
                // Otherwise the wave number advances and the next tick recomputes the wait.
                if (_currentWave >= _numWaves && !_perk.executed) {
                    _perk.finishExecution();
                } else {
                    _currentWave ++;
                    _counter = -1;
                }
            }
        }

        void updateNextActivationTime() {
            int time = _perk.getAttributeInt(RPGAttribute.ANIMATION_DELAY);
            // The first wave waits ANIMATION_DELAY ticks, or 0 when that is -1. Later waves wait the
            // wave period.
            _nextActivationTime = _currentWave > 1 ? _wavesPeriod : (time != -1) ? time : 0;
        }

        public override void resetCounters() {
            base.resetCounters();
            _counter = -1;
        }
    }
}
