using core.common.atrribute;
using core.rpg.attribute;

/// <summary>
/// The attribute ids the inventory panel shows: a hero's (RPGAttribute) and its weapons' (Attributes).
/// </summary>
public static class AttributeTypes
{
    public const int EVASION = RPGAttribute.EVASION_CHANCE;
    public const int HP = RPGAttribute.CURRENT_HP;
    public const int HMAX = RPGAttribute.MAX_HP;
    public const int AP = RPGAttribute.ACTION_POINTS;
    public const int LOAD = Attributes.MAX_WEAPON_CLIP;
    public const int DAMAGE = Attributes.ATTACK_DAMAGE;
}
