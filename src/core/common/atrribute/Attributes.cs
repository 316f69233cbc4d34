using core.rpg.attribute;

namespace core.common.atrribute
{
    /// <summary>
    /// A weapon item's attribute ids, as RPGAttribute holds them.
    /// </summary>
    public static class Attributes
    {
        public const int ATTACK_DAMAGE = RPGAttribute.DAMAGE;
        public const int ACCURATION = RPGAttribute.ACCURACY;
        public const int MAX_WEAPON_CLIP = RPGAttribute.CLIP_SIZE;
        public const int PRICE = RPGAttribute.PRICE;
        public const int ATTACK_POINT = RPGAttribute.ACTION_POINTS;
    }

    /// <summary>
    /// The ammo a weapon takes (an ItemType) and the bullets a shot uses, as RPGAttribute holds them.
    /// </summary>
    public static class AmmoAttributes
    {
        public const int AMMO_TYPE = RPGAttribute.BULLETS_TYPE;
        public const int AMMO_USING = RPGAttribute.AMMO_USING;
    }
}
