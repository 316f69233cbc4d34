using TbsFramework.Cells;
using UnityEngine;
using TbsFramework.Units;

/// <summary>
/// Inteface of an attackable object (Unit or a Building)
/// </summary>
public interface IAttackable
{
    Cell Cell { get; set; }
    int PlayerNumber { get; set; }
    int HitPoints { get; set; }
    bool IsTargetable { get; }
    /// <summary>
    /// The lower-case name matches Component.transform, so components satisfy it without extra
    /// code.
    /// </summary>
    Transform transform { get; }
    void DefendHandler(Unit aggressor, int damage);
}
