/*
 * Team that tracks its players, its units and the enemy units it can see, and keeps those lists in
 * step with enemy teams. Units come in through onUnitAdded, called by TeamPlayer.addUnit, which
 * adds the unit here and to the enemy list of each team this one names as an enemy; onUnitRemoved
 * undoes both. addEnemyTeam records a relation on one side only, so this team's enemy units follow
 * another team's later additions only if that team lists this one as an enemy. Unit lists returned
 * to callers are new vectors.
 */
using com.quarevex;

namespace core.common.team
{
    public class Team : VGObject
    {
        public int id;
        public string name = "no name";

        private VGVector<TeamPlayer> _alliedPlayers;
        private VGVector<Team> _enemyTeams;
        private VGVector<TeamUnit> _alliedUnits;
        /// <summary>
        /// Cache of enemy units, filled when a relation is added and updated by enemy teams'
        /// onUnitAdded and onUnitRemoved calls.
        /// </summary>
        private VGVector<TeamUnit> _enemyUnits;

        /// <summary>
        /// team which can be removed when player leaves it
        /// </summary>
        private bool _deleteIfEmpty;

        public Team()
        {
            _alliedPlayers = new VGVector<TeamPlayer>();
            _enemyTeams = new VGVector<Team>();
            _alliedUnits = new VGVector<TeamUnit>();
            _enemyUnits = new VGVector<TeamUnit>();
        }

        /// <summary>
        /// Asks each team on this team's enemy list to drop it and clears the team of every allied
        /// player; teams that list this one as an enemy without being listed here are not told.
        /// </summary>
        public void destroy()
        {
            foreach (var team in _enemyTeams)
            {
                team.removeEnemyTeam(this);
            }

            foreach (var player in _alliedPlayers)
            {
                player.team = null;
            }
        }

        public void onUnitAdded(TeamUnit unit)
        {
            foreach (var team in _enemyTeams)
            {
                team.addEnemyUnit(unit);
            }
            
            _alliedUnits.push(unit);
        }

        /// <summary>
        /// The team is added only once, but its players' current units are merged on every call;
        /// addUnitsToVector skips duplicates, so repeating the call adds none.
        /// </summary>
        public void addEnemyTeam(Team enemyTeam)
        {
            if (_enemyTeams.indexOf(enemyTeam, 0) == -1)
            {
                _enemyTeams.push(enemyTeam);
            }

            foreach (var player in enemyTeam.alliedPlayers)
            {
                addUnitsToVector(player.units, _enemyUnits);
            }
        }

        /// <summary>
        /// Drops the units of the removed team's current players from the cache; nothing happens
        /// when the team was not an enemy.
        /// </summary>
        public void removeEnemyTeam(Team team)
        {
            var index = _enemyTeams.indexOf(team, 0);
            if (index != -1)
            {
                _enemyTeams.splice(index, 1);
                foreach (var player in team.alliedPlayers)
                {

                    foreach (var unit in player.units)
                    {
                        _enemyUnits.Remove(unit);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new vector, so callers can change it without touching the team's cache.
        /// </summary>
        public VGVector<TeamUnit> getEnemyUnits()
        {
            var enemyUnits = new VGVector<TeamUnit>();
            addUnitsToVector(_enemyUnits, enemyUnits);
            return enemyUnits;
        }
        
        public VGVector<TeamUnit> getAlliedUnits()
        {
            var alliedUnits = new VGVector<TeamUnit>();
            addUnitsToVector(_alliedUnits, alliedUnits);
            return alliedUnits;
        }
        
        /// <summary>
        /// Allied units minus those the given player owns.
        /// </summary>
        public VGVector<TeamUnit> getAlliedNonPlayerUnits(TeamPlayer player)
        {
            var alliedNonPlayerUnits = new VGVector<TeamUnit>();
            addUnitsToVector(_alliedUnits, alliedNonPlayerUnits, player.units);
            return alliedNonPlayerUnits;
        }

        /// <summary>
        /// Each source unit is added once. Then every unit in except that destination holds is
        /// removed from it.
        /// </summary>
        private void addUnitsToVector(VGVector<TeamUnit> source, VGVector<TeamUnit> destination, VGVector<TeamUnit> except)
        {
            // A null source or destination leaves everything unchanged; a null except skips the
            // removal step.
            if (source == null || destination == null)
            {
                return;
            }
            
            for (var i = 0; i < source.Length; i++)
            {
                if (destination.indexOf(source.get(i), 0) == -1)
                {
                    destination.push(source.get(i));
                }
            }

            if (except != null)
            {
                foreach (var unit in except)
                {
                    destination.Remove(unit);
                }
            }
        }

        private void addUnitsToVector(VGVector<TeamUnit> source, VGVector<TeamUnit> destination)
        {
            addUnitsToVector(source, destination, null);
        }

        /// <summary>
        /// Only a unit found on the allied list is removed from enemy teams' caches.
        /// </summary>
        public void onUnitRemoved(TeamUnit unit)
        {
            var index = _alliedUnits.indexOf(unit, 0);
            if (index != -1)
            {
                _alliedUnits.splice(index, 1);
                removeUnitFromEnemyTeams(unit);
            }
        }

        public void addEnemyUnit(TeamUnit unit)
        {
            if (_enemyUnits.indexOf(unit, 0) == -1)
            {
                _enemyUnits.push(unit);
            }
        }
        
        public void removeEnemyUnit(TeamUnit unit)
        {
            var index = _enemyUnits.indexOf(unit, 0);
            if (index != -1)
            {
                _enemyUnits.splice(index, 1);
            }
        }

        private void removeUnitFromEnemyTeams(TeamUnit unit)
        {
            foreach (var team in _enemyTeams)
            {
                team.removeEnemyUnit(unit);
            }
        }

        /// <summary>
        /// Clears the player's team first, then removes each of its units from this team and from
        /// enemy caches; the player keeps its units. Returns false when the player was not a
        /// member.
        /// </summary>
        public bool removePlayer(TeamPlayer player)
        {
            var index = _alliedPlayers.indexOf(player, 0);
            if (index != -1)
            {
                player.team = null;
                _alliedPlayers.splice(index, 1);
                foreach (var unit in player.units)
                {
                    onUnitRemoved(unit);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds only the player, once; units the player owned before joining are not added to the
        /// allied list here.
        /// </summary>
        public void onPlayerJoined(TeamPlayer teamPlayer)
        {
            if (_alliedPlayers.indexOf(teamPlayer, 0) == -1)
            {
                _alliedPlayers.push(teamPlayer);
            }
        }

        public string toString()
        {
            return name;
        }
        
        public VGVector<TeamPlayer> alliedPlayers { get { return _alliedPlayers; } }
        public VGVector<Team> enemyTeams { get { return _enemyTeams; } }
        public int numPlayers { get { return _alliedPlayers.Length; } }

        public bool deleteIfEmpty
        {
            get { return _deleteIfEmpty; }
            set { _deleteIfEmpty = value; }
        }
    }
}
