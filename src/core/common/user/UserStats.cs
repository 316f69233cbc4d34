/*
 * Payment, country and session statistics read from a Pack in one fixed order. Only the payment
 * fields have public setters; the country, session and time fields change only through
 * deserialize.
 */
using com.galmetia.app;
using com.galmetia.types;
using com.galmetia.utils.serialization;

namespace core.common.user
{
    public class UserStats
    {
        private int _numPayments;
        private float _totalRevenue;
        private string _registrationCountry = "";
        private string _residenceCountry = "";
        private string _lastLoginCountry = "";
        private int _sessionsCount;
        /// <summary>
        /// Created up front because deserialize passes this instance to pack.getLong instead of
        /// assigning a new one.
        /// </summary>
        private VGLong _timeInGame = new VGLong();

        public int numPayments { get { return _numPayments; } set { _numPayments = value; } }
        public float totalRevenue { get { return _totalRevenue; } set { _totalRevenue = value; } }
        public string lastLoginCountry { get { return _lastLoginCountry; } }
        public int sessionsCount { get { return _sessionsCount; } }
        public VGLong timeInGame { get { return _timeInGame; } }

        public void deserialize(Pack pack)
        {
            // Stream order: int payments, float revenue, three UTF country strings (registration,
            // residence, last login), int session count, then a long for time in game.
            _numPayments = pack.getInt();
            _totalRevenue = pack.getFloat();
            _registrationCountry = pack.getUTF();
            _residenceCountry = pack.getUTF();
            _lastLoginCountry = pack.getUTF();
            _sessionsCount = pack.getInt();
            pack.getLong(_timeInGame);
        }
    }
}
