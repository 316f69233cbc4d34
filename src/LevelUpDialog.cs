/*
 * Dialog where the active hero spends free stat and skill points. Start wires each plus button to
 * one of two spending methods with a fixed attribute id, and OK to the inherited close handler.
 * Every frame, Update re-reads the active unit's hero from the world navigator and rewrites every
 * label, so a point spent shows up without an explicit refresh. Each press costs one point from
 * its own pool. Stats cap below 10 and skills below 100.
 */
using UnityEngine;
using rpg.model;
using UnityEngine.UI;
using Assets.Scripts.UI_controllers.view;
using core.rpg.attribute;

/// <summary>
/// дает герою возможность распределить свободные очки характеристик и навыков
/// </summary>
public class LevelUpDialog : DialogController
{
    //кнопки добавления опыта для атрибутов
    public Button addStrength;
    public Button addAgility;
    public Button addEndurance;
    public Button addPerception;
    public Button addGunSkill;
    public Button addMeleeSkill;
    public Button addLockpickSkill;
    public Button addSurvivalSkill;
    //кнопка выхода из диалога
    public Button okButton;
    //индикаторы меняющихся значений
    public Text strength;
    public Text agility;
    public Text endurance;
    public Text perception;
    public Text guns;
    public Text melee;
    public Text lockpick;
    public Text survival;
    public Text totalStat;
    public Text totalSkill;

    /// <summary>
    /// Set by init but replaced every frame in Update with the navigator's active hero; the button
    /// handlers act on whichever hero was stored last.
    /// </summary>
    private Hero _hero;

    public void Start()
    {
        base.Start();
        // Each lambda captures a constant attribute id, so one handler serves all four stats and
        // another all four skills.
        addStrength.onClick.AddListener(()=> addStatButtonPressed(RPGAttribute.STRENGTH));
        addAgility.onClick.AddListener(()=> addStatButtonPressed(RPGAttribute.AGILITY));
        addEndurance.onClick.AddListener(()=> addStatButtonPressed(RPGAttribute.ENDURANCE));
        addPerception.onClick.AddListener(()=> addStatButtonPressed(RPGAttribute.PERCEPTION));

        addGunSkill.onClick.AddListener(()=> addSkillButtonPressed(RPGAttribute.GUNS));
        addMeleeSkill.onClick.AddListener(()=> addSkillButtonPressed(RPGAttribute.MELEE));
        addLockpickSkill.onClick.AddListener(() => addSkillButtonPressed(RPGAttribute.LOCKPICK));
        addSurvivalSkill.onClick.AddListener(() => addSkillButtonPressed(RPGAttribute.SURVIVAL));

        // OK reuses DialogController's close handler unchanged.
        okButton.onClick.AddListener(OnCloseButtonClicked);

    }

    void Update()
    {
        // Requires init to have set _worldNavigator before the first frame; a null navigator or
        // active unit throws a NullReferenceException here.
        _hero = _worldNavigator.UnitsController.ActiveUnit.Hero;
        _title.text = _hero.heroTypeName.ToUpper() + " lvl. " + _hero.level;

        // All labels show modified values, the same ones the spend checks below compare against.
        totalStat.text = "Total stat points: " + _hero.getModifiedAttribute(RPGAttribute.STAT_POINTS);
        totalSkill.text = "Total skill points: " + _hero.getModifiedAttribute(RPGAttribute.SKILL_POINTS);

        strength.text = "Strength: " + _hero.getModifiedAttribute(RPGAttribute.STRENGTH);
        agility.text = "Agility: " + _hero.getModifiedAttribute(RPGAttribute.AGILITY);
        endurance.text = "Endurance: " + _hero.getModifiedAttribute(RPGAttribute.ENDURANCE);
        perception.text = "Perception: " + _hero.getModifiedAttribute(RPGAttribute.PERCEPTION);

        guns.text = "Guns: " + _hero.getModifiedAttribute(RPGAttribute.GUNS);
        melee.text = "Melee: " + _hero.getModifiedAttribute(RPGAttribute.MELEE);
        lockpick.text = "Lockpick: " + _hero.getModifiedAttribute(RPGAttribute.LOCKPICK);
        survival.text = "Survival: " + _hero.getModifiedAttribute(RPGAttribute.SURVIVAL);
    }

    public void init(WorldNavigator worldNavigator, Hero hero)
    {
        _worldNavigator = worldNavigator;
        _hero = hero;
    }




    /// <summary>
    /// Тратит свободное очко характеристик на указанную характеристику и оповещает интерфейс об изменении ХП, опыта, выносливости и сытости
    /// </summary>
    public void addStatButtonPressed(int statType)
    {
        // Both conditions use modified values. A stat reading 10 blocks further presses because 10
        // is not below 10, and a hero showing 0 stat points cannot spend.
        if (_hero.getModifiedAttribute(RPGAttribute.STAT_POINTS) > 0 && _hero.getModifiedAttribute(statType) < 10)
        {
            _hero.modifyAttributeInt(RPGAttribute.STAT_POINTS, -1);
            _hero.modifyAttributeInt(statType, 1);

            _hero.dispatchHpChanged();
            _hero.dispatchEvent(new core.rpg.unit.UnitEvent("unitXpChanged"));
            _hero.dispatchEvent(new core.rpg.unit.UnitEvent("unitStaminaChanged"));
            _hero.dispatchEvent(new core.rpg.unit.UnitEvent("unitSatietyChanged"));
        }
    }

    /// <summary>
    /// Тратит свободное очко навыков на указанный навык
    /// </summary>
    public void addSkillButtonPressed(int skillType)
    {
        // Skills cap at 100 rather than 10. No unit events are dispatched, so outside listeners
        // are not told, though this dialog's labels refresh in Update.
        if (_hero.getModifiedAttribute(RPGAttribute.SKILL_POINTS) > 0 && _hero.getModifiedAttribute(skillType) < 100)
        {
            _hero.modifyAttributeInt(RPGAttribute.SKILL_POINTS, -1);
            _hero.modifyAttributeInt(skillType, 1);
        }
    }
}
