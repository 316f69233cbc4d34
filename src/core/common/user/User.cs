/*
 * Holds a user's account and progress fields behind plain properties and fills part of them from a
 * Pack. deserialize is virtual; the base version reads no email, key, score, level, xp, joining
 * date or terms flag, so those keep their current values.
 */
using com.galmetia.app;
using com.galmetia.types;
using com.galmetia.utils.serialization;

namespace core.common.user
{
    public class User
    {
        protected int _id;
        protected string _username = "";
        protected string _email = "";
        protected string _key = "0";
        /// <summary>
        /// Created with the user so deserialize can fill it in place.
        /// </summary>
        protected UserStats _userStats = new UserStats();
        protected VGLong _joiningDate;
        private bool _termsAccepted;
        protected int _score;
        protected int _level;
        protected int _xp;

        public string username { get { return _username; } set { _username = value; } }
        public string email { get { return _email; } set { _email = value; } }
        public string key { get { return _key; } set { _key = value;} }
        public VGLong joiningDate { get { return _joiningDate; } set { _joiningDate = value; } }
        public int score { get { return _score; } set { _score = value;} }
        public int id { get { return _id; } set { _id = value; } }
        public int level { get { return _level; } set { _level = value; } }
        public int xp { get { return _xp; } set { _xp = value; }}
        public bool termsAccepted { get { return _termsAccepted; } set { _termsAccepted = value; } }
        public UserStats userStats { get { return _userStats; } }

        /// <summary>
        /// Field order must match the stream: UTF username, int id, then the block read by
        /// UserStats.deserialize.
        /// </summary>
        public virtual void deserialize(Pack pack)
        {
            username = pack.getUTF();
            id = pack.getInt();
            _userStats.deserialize(pack);
        }
    }
}
