/*
 * Player that owns units and can belong to one team, forwarding unit additions and removals to
 * that team so its allied and enemy lists stay current. Assigning team registers the player with
 * the new team, and destroy leaves the current team through removePlayer.
 */
using com.quarevex;

namespace core.common.team
{
    public class TeamPlayer : VGObject
    {
        private Team _team;
        private TeamUnitManager _unitManager;
        private int _desiredTeamId;
        private string _username = "";

        public TeamPlayer()
        {
            _unitManager = new TeamUnitManager();
        }

        public void destroy()
        {
            if (_team != null)
            {
                _team.removePlayer(this);
            }
        }

        /// <summary>
        /// Ignores units already owned. The team is told only when one is set, so units added while
        /// teamless never reach a team's allied list.
        /// </summary>
        public void addUnit(TeamUnit unit)
        {
            if (_unitManager.units.indexOf(unit, 0) == -1)
            {
                _unitManager.units.push(unit);
                if (_team != null)
                {
                    _team.onUnitAdded(unit);
                }
            }
        }

        /// <summary>
        /// Mirror of addUnit: the team hears of the removal only if the unit was owned.
        /// </summary>
        public void removeUnit(TeamUnit unit)
        {
            var index = _unitManager.units.indexOf(unit, 0);
            if (index != -1)
            {
                _unitManager.units.splice(index, 1);
                if (_team != null)
                {
                    _team.onUnitRemoved(unit);
                }
            }
        }

        /// <summary>
        /// True for the same team, or when any teammate's team is the given one. A player without a
        /// team is no ally of another team.
        /// </summary>
        public bool isAlly(Team team)
        {
            if (_team == team)
            {
                return true;
            }

            if (_team == null)
            {
                return false;
            }
            
            // Compares each teammate's own team field with the argument.
            foreach (var player in _team.alliedPlayers)
            {
                if (player.team == team)
                {
                    return true;
                }
            }
            
            return false;
        }

        public Team team
        {
            get { return _team; }
            // Does not leave the previous team; the old team drops this player only through its
            // removePlayer. Setting null notifies no team.
            set
            {
                _team = value;
                if (_team != null)
                {
                    _team.onPlayerJoined(this);
                }
            }
        }

        public TeamUnitManager unitManager
        {
            get { return _unitManager; }
        }

        /// <summary>
        /// The same vector the unit manager holds; pushing into it directly, or through
        /// TeamUnitManager.addUnit, bypasses addUnit's duplicate check and team notification.
        /// </summary>
        public VGVector<TeamUnit> units
        {
            get { return _unitManager.units; }
        }

        public string username
        {
            get { return _username; }
            set { _username = value; }
        }

        public int desiredTeamId
        {
            get { return _desiredTeamId; }
            set { _desiredTeamId = value; }
        }
    }
}
