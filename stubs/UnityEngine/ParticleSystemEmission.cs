// Stand-in for ParticleSystem.emission: the module, like Unity's, is a struct that writes through
// to its particle system, which holds the rate (it emits nothing).
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        internal MinMaxCurve m_RateOverTime;
        public EmissionModule emission => new EmissionModule { m_System = this };

        public partial struct EmissionModule
        {
            internal ParticleSystem m_System;
            public MinMaxCurve rateOverTime { get => m_System.m_RateOverTime; set => m_System.m_RateOverTime = value; }
        }

        public partial struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float value) => new MinMaxCurve { constant = value };
        }
    }
}
