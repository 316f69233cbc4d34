/*
 * Exposes the BattleUnit an implementer targets, read-only through this interface.
 */
using core.battle.unit;

namespace core.battle.perk
{
    public interface ITargetBattleUnit
    {
        BattleUnit targetBattleUnit { get; }
    }
}
