/*
 * Drives the loot menu for a chest the active unit can reach, and init must run first;
 * LootableContainerView.Start calls it. Opening stores the hero and container, rolls the
 * container's items once, then instantiates the menu under the canvas, switches the world into
 * interface mode and fills the menu with one slot view per item. Clicking a slot moves its item
 * into the hero's inventory if it fits. The menu's close event clears the open flag and interface
 * mode.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;


public class LootController : MonoBehaviour
{
    private WorldNavigator _worldNavigator;
    private WorldSceneObjectsAccessor _worldSceneObjectAccesor;

    private Hero _hero;

    private LootMenu _lootMenuWidget;
    private LootableContainer _currentLootContainer;
    private bool _isOpenedContainer;

    public void init(WorldNavigator worldNavigator)
    {
        this._worldNavigator = worldNavigator;
        this._worldSceneObjectAccesor = this._worldNavigator.WorldSceneObjectsAccessor;
    }

    public void onOpenContainer(LootableContainerView container)
    {
        UnitView activeUnit = _worldNavigator.UnitsController.ActiveUnit;

        if (activeUnit == null)
        {
            this._worldSceneObjectAccesor.Canvas.showInfoText("Please select the cowboy to make an action", 3f);
            return;
        }
        
        // When the chest is out of reach, this does nothing.
        if (activeUnit.isInInteractiveZone(container.transform))
        {
            GameObject lootMenu = _worldSceneObjectAccesor.DialogsFactory.GetDialog(DialogType.LootMenu);
            this._hero = activeUnit.Hero;
            this._currentLootContainer = container.Item;
            showLootMenu(activeUnit, lootMenu, container);
        }
    }

    private void showLootMenu(UnitView activeUnit, GameObject lootMenu, LootableContainerView container)
    {
        // The flag is set before rolling, so later opens reuse the same items instead of rolling
        // new ones.
        if (!this._currentLootContainer.IsGeneratedItems)
        {
            this._currentLootContainer.IsGeneratedItems = true;
            generateItems(this._currentLootContainer);
        }
        displayLootMenu(lootMenu, container.Title);
    }
    

    public void onClose()
    {
        this._lootMenuWidget = null;
        this._worldNavigator.IsInterfaceMode = false;
    }

    public void generateItems(LootableContainer container)
    {
        container.ItemGenerator.generateItems(this._worldNavigator);
    }


    public void displayLootMenu(GameObject lootMenu, string title)
    {
        // The open flag blocks a second menu while one is up. With a null prefab nothing opens and
        // interface mode stays off.
        if (lootMenu != null && !this._isOpenedContainer)
        {
            this._worldNavigator.IsInterfaceMode = true;
            this._isOpenedContainer = true;

            // Both properties now hold one list object. Items taken from the menu are therefore
            // gone from the generator's list too, and stay gone when the chest is reopened.
            _currentLootContainer.GeneratedItems = _currentLootContainer.ItemGenerator.GeneratedItems;
            
            GameObject lootMenuObject = GameObject.Instantiate(lootMenu, _worldSceneObjectAccesor.Canvas.transform);
            
            this._lootMenuWidget = lootMenuObject.GetComponent<LootMenu>();
            this._lootMenuWidget.Title.text = title;
            this._lootMenuWidget.OnCloseContainerEvent += this._lootMenuWidget_OnCloseContainerEvent;
            

            if (_currentLootContainer.GeneratedItems.Count != 0)
            {
                reloadLootableItems();
            }
        }
    }

    private void _lootMenuWidget_OnCloseContainerEvent()
    {
        this._isOpenedContainer = false;
        
        this.onClose();
    }

    private void addItemToInventory(IInventoryItemSlot LootItem)
    {
        // On a failed add, the item stays both in the list and in the menu.
        if (this._hero.InventoryController.tryToAddItem(LootItem.GetItem()))
        {
            this._currentLootContainer.GeneratedItems.Remove(LootItem.GetItem());
            GameObject.Destroy(LootItem.GetTransform().gameObject);
        }
        else
        {
            this._worldSceneObjectAccesor.Canvas.showInfoText("There is no place in inventory.", 3f);
        }
    }

    private void reloadLootableItems()
    {
        foreach (GazItem item in _currentLootContainer.GeneratedItems)
        {
            // The view factory is picked by item class. The view is created under the menu and
            // then reparented to its Container.
            InventoryItemSlotView itemView = _worldSceneObjectAccesor.GetItemViewFactory(item.itemClass).GetInventoryItemView(item, this._lootMenuWidget.transform);
            itemView.transform.SetParent(this._lootMenuWidget.Container.transform);
            itemView.OnItemClickEvent += this.ItemView_OnItemClickEvent;
        }
    }

    private void ItemView_OnItemClickEvent(IInventoryItemSlot itemSlot)
    {
        addItemToInventory(itemSlot);
    }
}
