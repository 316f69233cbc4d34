/*
 * Holds a player's list of units and finds one by id. addUnit and removeUnit edit the list
 * directly, with no duplicate check and no team notification.
 */
using com.galmetia.types;
using com.quarevex;
using core.rpg.unit;

namespace core.common.team
{
    public class TeamUnitManager : VGObject
    {
        private VGVector<TeamUnit> _units;

        public TeamUnitManager()
        {
            _units = new VGVector<TeamUnit> ();
        }

        public void destroy()
        {
        }

        /// <summary>
        /// Linear search comparing ids with VGLong.isEqual; returns null when no unit matches.
        /// </summary>
        public Unit getUnitById(VGLong unitId)
        {
            foreach (var unit in _units)
            {
                if (unit.id.isEqual(unitId))
                {
                    return unit;
                }
            }
            return null;
        }
        
        public void removeUnit(TeamUnit unit)
        {
            _units.Remove(unit);
        }
        
        public void addUnit(TeamUnit unit)
        {
            _units.push(unit);
        }

        public void clearUnits(bool shouldDelete)
        {
            // Removes every unit from the list in place.
            _units.splice(0, units.Length);
        }
        
        public VGVector<TeamUnit> units
        {
            get { return _units; }
        }
    }
}
