/*
 * Chest object in the scene that turns a mouse click into an action for the active unit. A click
 * is ignored in interface mode. With no unit, or out of reach, it shows a message, and outside
 * battle it also walks the unit toward the chest. A locked chest offers the lockpick dialog when
 * the hero carries a lockpick, and tryOpenLock rolls the result; an unlocked chest opens through
 * LootController.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using core.rpg.attribute;


public class LootableContainerView : MonoBehaviour
{
    public GameObject _lootMenu;
    public string _title;

    public List<Dictionary<int, float>> _weaponChances;
    public List<Dictionary<int, float>> _ammoChances;
    public List<Dictionary<int, float>> _consumableChances;
    private WorldNavigator _worldNavigator;
    private LootableContainer _item;
    
    private WorldSceneObjectsAccessor _worldSceneObjectAccesor;
    

    protected LootController _lootController;

    void Start()
    {
        // Start also initialises the shared LootController, so each chest calls init once with the
        // same navigator.
        this._worldNavigator = WorldNavigator.instance;
        this._worldSceneObjectAccesor = this._worldNavigator.WorldSceneObjectsAccessor;
        this._lootController = this._worldSceneObjectAccesor.LootController;
        this._lootController.init(this._worldNavigator);
    }

    void Update()
    {
      
    }

    private void OnMouseDown()
    {
        if (this._worldNavigator.IsInterfaceMode)
        {
            return;
        }

        UnitView activeUnit = this._worldNavigator.UnitsController.ActiveUnit;
        if (activeUnit == null)
        {
            this._worldSceneObjectAccesor.Canvas.showInfoText("Please select the cowboy to make an action", 3f);
            return;
        }
        
        if (!activeUnit.isInInteractiveZone(transform))
        {
            if (!_worldNavigator.isBattleMode())
            {
                // The unit is sent to the chest and stops 1.3 units short; the too-far message
                // below still shows.
                activeUnit.MoveToTarget(transform.position, true);
                ((Pathfinding.AIPath)activeUnit.Agent).endReachedDistance = 1.3f;
            }
            
            this._worldSceneObjectAccesor.Canvas.showInfoText("Character too far to make an action", 3f);
            return;
        }
        
        if (activeUnit.isInInteractiveZone(transform))
        {
            if (_item.IsLocked)
            {
                // Without a lockpick, only an info dialog is shown.
                if (activeUnit.Hero.inventory.itemManager.getAmountOf(ItemType.LOCKPICK) > 0)
                {
                    this._worldNavigator.DialogsNavigator.showLockpickDialog(this, this._worldNavigator.UnitsController.ActiveUnit.Hero);
                }
                else
                {
                    this._worldNavigator.DialogsNavigator.showInfoDialog("Chest is locked", "You need a lockpick in order to open the locked chest");
                }
                return;
            }
            
            this._lootController.onOpenContainer(this);
        }
    }
    
    
    public void tryOpenLock(int numberOfLockpick)
    {
        Hero hero = this._worldNavigator.UnitsController.ActiveUnit.Hero;
        
        // Chance = 25 + the LOCKPICK attribute + 5 per lockpick − difficulty, clamped to 0..100. Example:
        // skill 10, 2 lockpicks, difficulty 30 gives 25 + 10 + 10 − 30 = 15.
        var skillLevel = (int)hero.getModifiedAttribute(RPGAttribute.LOCKPICK);
        var dice = Mathf.Max(0, 25 + skillLevel + (numberOfLockpick * 5) - this._item.LockDifficult);
        dice = System.Math.Min(100, dice);

        // A tutorial chest always gets the top chance of 100.
        if (this._item.IsTutorialChest)
        {
            dice = 100;
        }

       
        
        // Unity's integer Range excludes its maximum, so the roll is 0 to 100. A chance d
        // therefore wins on d of 101 rolls; for example, 15 wins on rolls 0 to 14.
        var diceRandom = Random.Range(0, 101); 
        
        if (dice > diceRandom)
        {
            this._item.IsLocked = false;
            // Lockpicks are used up whether the lock opens or not.
            hero.inventory.itemManager.removeByType(ItemType.LOCKPICK, numberOfLockpick);
            // On success the loot menu opens right away, as a normal open would.
            this._lootController.onOpenContainer(this);
            ExpManager.addExpLimitedByLevelToSquad(_worldNavigator.UnitsController.Cowboys, 15, 30);
            
        }
        else
        {
            _worldSceneObjectAccesor.Canvas.showInfoText("You failed to open the lock", 3f);
            hero.inventory.itemManager.removeByType(ItemType.LOCKPICK, numberOfLockpick);
        }
    }

    public string Title
    {
        get => _title;
        set => _title = value;
    }

    /// <summary>
    /// Must be set before any click or lock attempt, as both read it.
    /// </summary>
    public LootableContainer Item
    {
        get => _item;
        set => _item = value;
    }

    public delegate void FirstOpenChest();
    public delegate void OpenChestEvent();
}
