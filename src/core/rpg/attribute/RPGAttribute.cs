/*
 * Extends the base attribute table with the game's attribute codes, the list of codes that
 * getAttributeList returns, and a getType that routes a few codes to byte and several chance or
 * multiplier codes to double. When set as Attribute.instance, it is what AttributeList consults
 * when reading a Pack and when choosing which map getValue reads. Codes are plain ints grouped
 * into ranges. The constructor builds the list, so the list is ready as soon as the object exists.
 */
using com.galmetia.types;
using com.quarevex;

namespace core.rpg.attribute {
public class RPGAttribute : Attribute {
    /// <summary>
    /// No other code here uses 0, so NONE cannot collide with a real attribute.
    /// </summary>
    public const int NONE = 0;

    // Base Attributes
    public const int CURRENT_HP = 1;
    public const int MAX_HP = 2;
    public const int HP_RESTORATION = 3;
    public const int CURRENT_EP = 4;
    public const int MAX_EP = 5;
    public const int EP_RESTORATION = 6;
    public const int CURRENT_MP = 7;
    public const int MAX_MP = 8;
    public const int MP_RESTORATION = 9;
    public const int ARMOR = 10;
    /// <summary>
    /// BLOCK_CHANCE, EVASION_CHANCE, MAGIC_RESISTANCE and ACCURACY are typed double by getType, so
    /// AttributeList keeps them in its double map.
    /// </summary>
    public const int BLOCK_CHANCE = 11;
    public const int EVASION_CHANCE = 12;
    public const int BONUS_MAGIC_DAMAGE = 13;
    public const int MAGIC_RESISTANCE = 14;
    public const int ACCURACY = 15;
    public const int SIGHT_RANGE = 16;
    /// <summary>
    /// Code 17 is not assigned, so this range is not contiguous.
    /// </summary>
    public const int POWER = 18;
    public const int DAMAGE = 19;
    /// <summary>
    /// CRITICAL_HIT_CHANCE and STUN_CHANCE are doubles, while CRITICAL_MULTIPLIER, STUN_TIME and
    /// POWER_MULTIPLIER take the default int type.
    /// </summary>
    public const int CRITICAL_HIT_CHANCE = 20;
    public const int CRITICAL_MULTIPLIER = 21;
    public const int STUN_CHANCE = 22;
    public const int STUN_TIME = 23;
    public const int POWER_MULTIPLIER = 24;
    public const int FIRE_RESISTANCE = 25;
    public const int ICE_RESISTANCE = 26;
    public const int WATER_RESISTANCE = 27;
    public const int LIGHTNING_RESISTANCE = 28;
    public const int EARTH_RESISTANCE = 29;
    public const int WIND_RESISTANCE = 30;
    public const int DARK_RESISTANCE = 31;
    public const int LIGHT_RESISTANCE = 32;
    public const int HEAL = 33;
    /// <summary>
    /// Codes 34 to 46 are left unassigned before the resistance group resumes.
    /// </summary>
    public const int POISON_RESISTANCE = 47;
    public const int STUN_RESISTANCE = 48;
    public const int ELEMENTAL_RESISTANCE = 49;
    public const int STUN_STATE = 50;
    public const int PARALIZE_STATE = 51;

    // Attributes
    public const int STRENGTH = 100;
    public const int VITALITY = 101;
    public const int AGILITY = 102;
    public const int LUCK = 103;
    public const int INTELLIGENCE = 104;
    public const int DEXTERITY = 105;
    public const int ORDER_INDEX = 106;
    public const int MOTION_TYPE = 107;
    public const int SIZE = 108;
    public const int MOVING_SPEED = 109;
    public const int WIDTH = 110;
    public const int DEPTH = 111;
    public const int HEIGHT = 112;
    public const int WEIGHT = 113;

    public const int LIFE_STEAL = 120;
    public const int MANA_STEAL = 121;
    public const int LIFE_STEAL_PERCENTAGE = 130;
    public const int MANA_STEAL_PERCENTAGE = 131;

    /// <summary>
    /// The eight skill level codes, 201 to 208, take the default int type; only EVOLUTION_LEVEL and
    /// PROMOTION_LEVEL below are bytes.
    /// </summary>
    public const int NATURAL_SKILL_1_LEVEL = 201;
    public const int NATURAL_SKILL_2_LEVEL = 202;
    public const int NATURAL_SKILL_3_LEVEL = 203;
    public const int NATURAL_SKILL_4_LEVEL = 204;
    public const int CURSED_SKILL_1_LEVEL = 205;
    public const int CURSED_SKILL_2_LEVEL = 206;
    public const int CURSED_SKILL_3_LEVEL = 207;
    public const int CURSED_SKILL_4_LEVEL = 208;

    public const int EVOLUTION_LEVEL = 211;
    public const int PROMOTION_LEVEL = 212;

    // Additional
    public const int RANGE = 300;
    public const int CLIP_SIZE = 301;
    public const int RELOADING_TIME = 302;
    public const int MIN_ALTITUDE = 303;
    public const int MAX_ALTITUDE = 304;
    public const int ANIMATION_DELAY = 305;
    public const int ARMOR_PENETRATION = 306;
    public const int NUM_WAVES = 307;
    public const int WAVES_PERIOD = 308;
    public const int EP_COST = 309;
    public const int MP_COST = 310;
    public const int STARTING_EP = 311;
    public const int STARTING_MP = 312;
    public const int FIRE_RATE = 313;
    public const int BULLETS_LEFT = 314;
    public const int NUM_COLLISIONS = 315;
    public const int DURATION = 316;

    public const int TARGET_TYPE = 700;
    public const int TARGET_SIDE = 701;
    public const int TARGET_PRIORITY = 702;
    public const int FILTER_ATTRIBUTE = 703;
    public const int FILTER_VALUE = 704;
    /// <summary>
    /// AUTO_CASTING is typed byte, so its value is read with getByte and kept in the int map.
    /// </summary>
    public const int AUTO_CASTING = 705;

    /// <summary>
    /// Both multipliers beside TYPE are typed double; TYPE itself is an int.
    /// </summary>
    public const int TYPE = 997;
    public const int EVOLUTION_LEVEL_MULTIPLIER = 998;
    public const int STAT_LEVEL_MULTIPLIER = 999;

    // Traits
    public const int TRIGGER_ON = 1100;
    public const int VISUAL_EFFECT = 1101;
    public const int APPEARANCE_CHANCE = 1102;
    public const int EFFECT_TIME = 1103;
    public const int TELEPORT_DIRECTION = 1104;
    public const int SPLASH_RADIUS = 1105;

    /// <summary>
    /// MULTIPLIER and PERCENT_INCREMENT are doubles, but INCREMENT is an int.
    /// </summary>
    public const int INCREMENT = 1120;
    public const int MULTIPLIER = 1121;
    public const int AFFECTED_ATTRIBUTE = 1122;
    public const int AFFECTED_EFFECT = 1123;
    public const int AFFECTED_SKILLS = 1124;
    public const int PERCENT_INCREMENT = 1125;

    public const int ATTACK_SPEED = 1150;
    public const int RADIUS = 1151;

    public const int MANA_REGEN = 1160;

    // Unit attributes
    public const int GENDER = 1180;
    public const int UNIT_SIZE_GROUP = 1181;

    // Projectiles
    public const int START_ANGLE = 10201;
    public const int START_HEIGHT = 10202;
    public const int START_SPEED = 10203;
    public const int ACCELERATION = 10204;
    public const int MAX_SPEED = 10205;
    public const int SPREAD = 10206;
    public const int MAX_DISTANCE_2 = 10207;
    public const int PROJECTILE_TYPE = 10208;
    public const int EXP_GAIN_FROM = 10209;
    /// <summary>
    /// EXP_RECEIVED is the only code from this group pushed into the attribute list.
    /// </summary>
    public const int EXP_RECEIVED = 10210;
    public const int SPREAD_TYPE = 10211;
    public const int AMOUNT = 10212;

    // CYBER-WARS
    public const int TURN_PRIORITY_POINTS = 10300;
    public const int ACTION_POINTS = 10301;
    public const int PERCEPTION = 10302;
    public const int ENDURANCE = 10303;
    public const int BULLETS_TYPE = 10304;
    public const int RELOAD_ACTION_POINTS = 10305;
    public const int GUNS = 10306;
    /// <summary>
    /// This MELEE is 10307, a different value from PerkTag.MELEE at 400, so the two constants are
    /// not interchangeable.
    /// </summary>
    public const int MELEE = 10307;
    public const int LOCKPICK = 10308;
    public const int EXPLOSIVES = 10309;
    public const int SURVIVAL = 10310;
    public const int CURRENT_STAMINA = 10311;
    public const int MAX_STAMINA = 10312;
    public const int CURRENT_SATIETY = 10313;
    public const int MAX_SATIETY = 10314;

    public const int STAT_POINTS = 10315;
    public const int SKILL_POINTS = 10316;

    // Hit chance: unarmed, melee and plasmagun; flamethrower
    public const int OFFHAND_ACCURACY = 10317;
    public const int ARTILLERY_FIRING_ACCURACY = 10318;

    // The world: a hero's stealth and morale, an item's price and a weapon's bullets per shot
    public const int STEALTH = 10319;
    public const int MORALE = 10320;
    public const int PRICE = 10321;
    public const int AMMO_USING = 10322;

    /// <summary>
    /// Built once by the constructor; getAttributeList returns this same object, so a change made
    /// by one caller is seen by every later caller.
    /// </summary>
    VGVector<int> _attributeList;

    public RPGAttribute() {
        initAttributeList();
    }

    public void destroy() {
    }

    public override VGVector<int> getAttributeList() {
        return _attributeList;
    }

    /// <summary>
    /// This method is public, and each call swaps in a fresh list, so a list fetched earlier from
    /// getAttributeList keeps its old contents.
    /// </summary>
    public void initAttributeList() {
        _attributeList = new VGVector<int>();

        var attributes = _attributeList;

        // Base Attributes
        attributes.push(MAX_HP);
        attributes.push(HP_RESTORATION);
        attributes.push(MAX_EP);
        attributes.push(EP_RESTORATION);
        attributes.push(MAX_MP);
        attributes.push(MP_RESTORATION);

        attributes.push(ARMOR);
        attributes.push(BLOCK_CHANCE);
        attributes.push(EVASION_CHANCE);
        attributes.push(BONUS_MAGIC_DAMAGE);
        attributes.push(MAGIC_RESISTANCE);
        attributes.push(ACCURACY);
        attributes.push(DAMAGE);
        attributes.push(CRITICAL_HIT_CHANCE);
        attributes.push(CRITICAL_MULTIPLIER);
        attributes.push(STUN_CHANCE);
        attributes.push(STUN_TIME);

        // EXP
        attributes.push(EXP_RECEIVED);

        // Additional
        attributes.push(RANGE);
        attributes.push(CLIP_SIZE);
        attributes.push(RELOADING_TIME);
        attributes.push(MIN_ALTITUDE);
        attributes.push(MAX_ALTITUDE);
        attributes.push(ANIMATION_DELAY);
        attributes.push(ARMOR_PENETRATION);
        attributes.push(NUM_WAVES);
        attributes.push(WAVES_PERIOD);
        attributes.push(EP_COST);
        attributes.push(MP_COST);
        attributes.push(STARTING_EP);
        attributes.push(STARTING_MP);
        attributes.push(FIRE_RATE);

        // Attributes
        attributes.push(STRENGTH);
        attributes.push(VITALITY);
        attributes.push(AGILITY);
        attributes.push(LUCK);
        attributes.push(INTELLIGENCE);
        attributes.push(DEXTERITY);

        attributes.push(MOVING_SPEED);

        // Weapon
        attributes.push(RANGE);
        attributes.push(CLIP_SIZE);
        attributes.push(RELOADING_TIME);
        attributes.push(MIN_ALTITUDE);
        attributes.push(MAX_ALTITUDE);

        // Cyberwars
        attributes.push(ENDURANCE);
        attributes.push(PERCEPTION);
        attributes.push(CURRENT_SATIETY);
        attributes.push(CURRENT_STAMINA);
        attributes.push(MAX_STAMINA);
        attributes.push(MAX_SATIETY);
    }

    /// <summary>
    /// Returned codes match the cases in AttributeList.deserializeAttribute. TYPE_BYTE is read with
    /// getByte, TYPE_DOUBLE with getDouble into the double map, and TYPE_INT with getInt.
    /// </summary>
    public override int getType(int attribute) {
        // Codes not listed, including any not declared here, fall to TYPE_INT; for example,
        // getType(STRENGTH) is TYPE_INT, so STRENGTH is read with getInt.
        switch (attribute) {
            case PROMOTION_LEVEL:
            case EVOLUTION_LEVEL:
            case AUTO_CASTING:
                return PrimitiveType.TYPE_BYTE;

            case STAT_LEVEL_MULTIPLIER:
            case EVOLUTION_LEVEL_MULTIPLIER:
            case MULTIPLIER:
            case BLOCK_CHANCE:
            case EVASION_CHANCE:
            case MAGIC_RESISTANCE:
            case ACCURACY:
            case CRITICAL_HIT_CHANCE:
            case STUN_CHANCE:
            case PERCENT_INCREMENT:
                // AttributeList.hasAttribute still finds these codes, since it checks both maps.
                return PrimitiveType.TYPE_DOUBLE;

            default:
                return PrimitiveType.TYPE_INT;
        }
    }
}
}
