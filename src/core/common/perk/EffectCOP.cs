/*
 * Holds the list of EffectCauseInfo records and serves them by type through a process-wide
 * instance. When none was set, the instance getter creates and logs a default empty instance, so
 * it never returns null. The setter replaces the instance, and setting null makes the next read
 * build a fresh default.
 */
using UnityEngine;
using com.quarevex;
using core.common.cop;

namespace core.common.perk
{
    public class EffectCOP : COPBase
    {
        private static EffectCOP _instance;
        public VGVector<EffectCauseInfo> effectInfos;

        public EffectCOP()
        {
            effectInfos = new VGVector<EffectCauseInfo>();
        }

        /// <summary>
        /// Linear scan returning the first record whose type matches, or null when none does.
        /// </summary>
        public EffectCauseInfo getEffectInfo(int effectType)
        {
            foreach (var info in effectInfos)
            {
                if (info.type == effectType)
                {
                    return info;
                }
            }
            return null;
        }

        public static EffectCOP instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EffectCOP();
                    Debug.Log("Instance for EffectCOP is not set! Using default instance");
                }

                return _instance;
            }
            set { _instance = value; }
        }
    }
}
