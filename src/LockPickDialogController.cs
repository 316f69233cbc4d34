/*
 * Lets the hero choose to use one, two or three lockpicks on a locked container. init removes the
 * buttons for counts the hero cannot cover, then shows the open chance and the number of lockpicks
 * held. Each remaining button passes its count to the container view's tryOpenLock, leaves
 * interface mode and destroys the dialog. init must run before any click, because the handlers use
 * the navigator and container set there.
 */
using UnityEngine;
using UnityEngine.UI;
using rpg.model;
using core.rpg.item;
using core.rpg.attribute;


public class LockPickDialogController : DialogController
{
    public Text _openChance;
    public Text _numerOfLockpicks;
    public Button _button1;
    public Button _button2;
    public Button _button3;

    private LootableContainerView _lootableContainerView;
	private Hero _hero;

    // Use this for initialization
    public void Start()
    {
        base.Start();
		
        _button1.onClick.AddListener(onButtonClicked1);
        _button2.onClick.AddListener(onButtonClicked2);
        _button3.onClick.AddListener(onButtonClicked3);
		
	}

    public void init(WorldNavigator worldNavigator, LootableContainerView lootableContainerView, Hero hero)
    {
        _worldNavigator = worldNavigator;
        _lootableContainerView = lootableContainerView;
        _hero = hero;

        int numOfLockpicks = hero.inventory.itemManager.getAmountOf(ItemType.LOCKPICK);

        // With 1 lockpick, buttons 2 and 3 are destroyed; with 2, only button 3. Button 1 stays
        // even with 0 lockpicks.
        if (numOfLockpicks < 3)
        {
            MonoBehaviour.Destroy(this._button3.gameObject);
        }

        if (numOfLockpicks < 2)
        {
            MonoBehaviour.Destroy(this._button2.gameObject);
        }

        int lockpickSkill = (int) hero.getModifiedAttribute(RPGAttribute.LOCKPICK);
        // The chance is 25 + skill − lock difficulty, clamped to 0..100. For example, skill 40 and
        // difficulty 50 give 15; the number of picks chosen is not part of this figure.
        int chance = System.Math.Max(0, 25 + lockpickSkill - _lootableContainerView.Item.LockDifficult);
        chance = System.Math.Min(100, chance);

        _openChance.text = "CHANCE TO OPEN THE CHEST IS " + chance + " PERCENT";

        // Uses the singular for both 0 and 1, giving "YOU HAVE 0 LOCK PICK".
        string lockpickText = (numOfLockpicks < 2) ? " LOCK PICK" : " LOCK PICKS";
        _numerOfLockpicks.text = "YOU HAVE " + numOfLockpicks + lockpickText;
    }

    void onButtonClicked1()
    {
        onButtonClicked(1);
    }
    void onButtonClicked2()
    {
        onButtonClicked(2);
    }
    void onButtonClicked3()
    {
        onButtonClicked(3);
    }

    void onButtonClicked(int number)
    {
        // Interface mode is cleared before the open attempt, and Unity's Destroy only removes the
        // dialog at the end of the frame.
        _worldNavigator.IsInterfaceMode = false;
        _lootableContainerView.tryOpenLock(number);
        MonoBehaviour.Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
       
    }


    public LootableContainerView LootableContainerView
    {
        get
        {
            return _lootableContainerView;
        }

        set
        {
            _lootableContainerView = value;
        }
    }
}
