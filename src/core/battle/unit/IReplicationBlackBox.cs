using core.battle.skill;

namespace core.battle.unit
{
    /// <summary>
    /// Network replication hook: when a unit has one, it reports the unit's deaths, hp changes,
    /// level ups and skill uses instead of the local dispatch.
    /// </summary>
    public interface IReplicationBlackBox
    {
        void useSkill(BattleUnit unit, Skill skill);
        void upgradeSkill(BattleUnit unit, Skill skill);
        void dispatchDead(BattleUnit unit);
        void dispatchHpChanged(BattleUnit unit);
        void onLevelUp(BattleUnit unit);
    }
}
