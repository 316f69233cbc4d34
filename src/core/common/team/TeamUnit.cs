/*
 * Unit carrying a TeamPlayer owner reference, read and written only through the owner property.
 */
using core.rpg.unit;

namespace core.common.team
{
    public class TeamUnit : Unit
    {
        private TeamPlayer _owner;

        public TeamPlayer owner
        {
            get { return _owner; }
            set { _owner = value; }
        }
    }
}
