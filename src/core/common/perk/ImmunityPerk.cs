/*
 * Perk that reports its immunity value (4 unless a subclass changes it) while its condition holds,
 * and -1 otherwise.
 */
namespace core.common.perk
{
    public class ImmunityPerk : Perk
    {
        private const int NONE = -1;

        protected int _immunity = 4;

        public int getImmunity()
        {
            if (isConditionDone())
            {
                return _immunity;
            }

            return NONE;
        }
    }
}
