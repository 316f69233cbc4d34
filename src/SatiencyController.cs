/*
 * Lowers a hero's satiety once per hour of WorldNavigator.NOW time. The step falls with speed and
 * perception and rises with endurance, with a floor of 1. For example, speed 4 gives round(2.8) =
 * 3, and speed 40 with perception 50 gives 0, raised to 1. A call after several hours still counts
 * as one step.
 */
using core.common.team;
using core.rpg.attribute;

public class SatiencyController
{
    private Hero _hero;
    private System.DateTime _lastSatiencyReduceTime;
    private bool _starvedToDeath;

    public SatiencyController(Hero hero)
    {
        _hero = hero;
        _lastSatiencyReduceTime = WorldNavigator.NOW;
    }

    public void checkSatiencyReduce()
    {
        if ((WorldNavigator.NOW - _lastSatiencyReduceTime).TotalSeconds >= 60 * 60)
        {
            var modifiedRiseOfHunger = (int)System.Math.Round(3 - 0.05f * _hero.getModifiedAttribute(RPGAttribute.MOVING_SPEED) - _hero.getModifiedAttribute(RPGAttribute.PERCEPTION) / 50.0 + 0.05f * _hero.getModifiedAttribute(RPGAttribute.ENDURANCE));
            modifiedRiseOfHunger = System.Math.Max(1, modifiedRiseOfHunger);
            _hero.decreaseSatiety(modifiedRiseOfHunger);
            _lastSatiencyReduceTime = WorldNavigator.NOW;
        }
    }

    public bool StarvedToDeath
    {
        get { return _starvedToDeath; }
        set { _starvedToDeath = value; }
    }
}
