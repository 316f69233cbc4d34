// The World scene's part for chests, lockpicks, loot and the inventory (issue 10): the objects and prefabs the scene file holds.
// Battle.Set and Battle.Node (BattleScene.cs) set fields and make objects as the other builders do.
// Paths: a chest is World/Chest(Clone); the dialogs open under the Canvas as LootMenu(Clone),
// LockpickDialog(Clone) and Inventory(Clone); an item's slot is Weapon(Clone), Ammo(Clone) or
// Consumable(Clone), its icon named after its ItemType constant.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void WorldItems(WorldSceneObjectsAccessor accessor, Transform prefabs)
        {
            static RectTransform Rect(string name, Transform parent, float x, float y, float width, float height)
            {
                var rect = (RectTransform)Battle.UiNode(name, parent).transform;
                rect.anchoredPosition = new Vector2(x, y);
                rect.sizeDelta = new Vector2(width, height);
                return rect;
            }
            static Text Label(string name, Transform parent, string text = "")
            {
                var label = Battle.UiNode(name, parent).AddComponent<Text>();
                label.text = text;
                return label;
            }
            static Button Button(string name, Transform parent, string text)
            {
                var button = Battle.UiNode(name, parent).AddComponent<Button>();
                button.gameObject.AddComponent<Image>();
                Label("Text", button.transform, text);
                return button;
            }

            // ---- the chest (a LootableContainerView with a collider to click) ----
            var chest = Battle.Node("Chest", prefabs);
            chest.AddComponent<MeshRenderer>();
            chest.AddComponent<BoxCollider>();
            chest.AddComponent<LootableContainerView>()._title = "Chest";
            Battle.Set(accessor._lootableContainerViewFactory, "prefabs", new IntGameobjectDictionary { { 0, chest } });

            // ---- the item slots and icons of the item view factories ----
            InventoryItemSlotView Slot(string name)
            {
                var rect = Rect(name, prefabs, 0, 0, InventoryUIUtil.GRID_SLOT_SIZE, InventoryUIUtil.GRID_SLOT_SIZE);
                rect.gameObject.AddComponent<Image>();
                var slot = rect.gameObject.AddComponent<InventoryItemSlotView>();
                slot._rectTransform = rect;
                slot._canvasGroup = rect.gameObject.AddComponent<CanvasGroup>();
                slot._image = Battle.UiNode("Icon", rect).AddComponent<Image>();
                slot._amount = Label("Amount", rect);
                return slot;
            }
            var weaponIcons = new IntSpriteDictionary();
            var ammoIcons = new IntSpriteDictionary();
            var consumableIcons = new IntSpriteDictionary();
            foreach (var field in typeof(ItemType).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var type = (int)field.GetValue(null);
                var icons = type < ItemType.CURRENT_WEAPON_LIMIT ? weaponIcons : type < ItemType.CURRENT_AMMO_LIMIT ? ammoIcons : consumableIcons;
                if (!field.Name.StartsWith("CURRENT_") && type != ItemType.NONE) icons.Add(type, Sprite.Blank(field.Name));
            }
            var weaponViews = (WeaponViewFactory)accessor.GetItemViewFactory(ItemClass.WEAPON);
            weaponViews.InvetoryItemViewPrefab = Slot("Weapon");
            weaponViews.weaponUiIcons = weaponIcons;
            var ammoViews = accessor.GetItemViewFactory(ItemClass.AMMO);
            ammoViews.InvetoryItemViewPrefab = Slot("Ammo");
            Battle.Set(ammoViews, "ammoUiIcons", ammoIcons);
            var consumableViews = accessor.GetItemViewFactory(ItemClass.CONSUMABLE);
            consumableViews.InvetoryItemViewPrefab = Slot("Consumable");
            Battle.Set(consumableViews, "itemUiIcons", consumableIcons);

            // ---- the dialogs: the loot menu, the lockpick dialog, the inventory ----
            var dialogs = (IntGameobjectDictionary)typeof(DialogsFactory).GetField("prefabs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(accessor.DialogsFactory);

            var lootMenu = Rect("LootMenu", prefabs, 0, 0, 600, 400).gameObject.AddComponent<LootMenu>();
            Battle.Set(lootMenu, "_title", Battle.Text("Title", lootMenu.transform));
            Battle.Set(lootMenu, "_container", Rect("Container", lootMenu.transform, 0, 0, 500, 300).gameObject);
            Battle.Set(lootMenu, "_close", Button("Close", lootMenu.transform, "X"));
            dialogs.Add(DialogType.LootMenu, lootMenu.gameObject);

            var lockpick = Rect("LockpickDialog", prefabs, 0, 0, 600, 400).gameObject.AddComponent<LockPickDialogController>();
            lockpick.Title = Label("Title", lockpick.transform, "LOCKED CHEST");
            lockpick.InfoText = Label("InfoText", lockpick.transform, "How many lock picks do you use?");
            lockpick._openChance = Label("Chance", lockpick.transform);
            lockpick._numerOfLockpicks = Label("Lockpicks", lockpick.transform);
            lockpick._button1 = Button("Use1", lockpick.transform, "1");
            lockpick._button2 = Button("Use2", lockpick.transform, "2");
            lockpick._button3 = Button("Use3", lockpick.transform, "3");
            Battle.Set(lockpick, "_close", Button("Close", lockpick.transform, "X"));
            dialogs.Add(DialogType.LockpickMenu, lockpick.gameObject);

            // The inventory: the bag (a 12 x 8 grid of 60-unit cells), the three weapon slots, the
            // hero's stats and weapons' texts, Take All and Close. A collider over the panel gets
            // OnMouseOver while the pointer is on it.
            var panelRect = Rect("Inventory", prefabs, 0, 0, 1200, 700);
            var panel = panelRect.gameObject.AddComponent<InventoryPanel>();
            panelRect.gameObject.AddComponent<CanvasGroup>();
            panelRect.gameObject.AddComponent<BoxCollider>().size = new Vector3(1200, 700, 1);
            panel._rectTransform = panelRect;
            var bag = Rect("Bag", panelRect, -200, -50, InventoryUIUtil.INVENTORY_GRID_WIDTH, InventoryUIUtil.INVENTORY_GRID_HEIGHT);
            bag.gameObject.AddComponent<InventoryBagSlotView>()._rectTransform = bag;
            panel._bagSlotPanel = bag.gameObject;
            WeaponSlotView WeaponSlot(string name, float y, float width, GridSlotState state)
            {
                var rect = Rect(name, panelRect, 400, y, width, 120);
                var slot = rect.gameObject.AddComponent<WeaponSlotView>();
                slot._rectTransform = rect;
                slot._weaponSlotState = state;
                return slot;
            }
            panel._mainWeaponSlot = WeaponSlot("MainWeapon", 150, 240, GridSlotState.MainWeaponSlot).gameObject;
            panel._secondaryWeaponSlot = WeaponSlot("SecondaryWeapon", -50, 240, GridSlotState.SecondaryWeaponSlot).gameObject;
            panel._pistolWeaponSlot = WeaponSlot("Pistol", -220, 120, GridSlotState.PistolSlot).gameObject;
            panel._grid = Rect("Grid", panelRect, -200, -50, InventoryUIUtil.INVENTORY_GRID_WIDTH, InventoryUIUtil.INVENTORY_GRID_HEIGHT).gameObject;
            panel._cellImage = Rect("Cell", prefabs, 0, 0, InventoryUIUtil.GRID_SLOT_SIZE, InventoryUIUtil.GRID_SLOT_SIZE).gameObject;
            panel._cellImage.AddComponent<Image>();
            var stats = Battle.UiNode("Stats", panelRect).transform;
            panel._avatar = Battle.UiNode("Avatar", stats).AddComponent<Image>();
            foreach (var name in new[] { "_classTitle", "_levelTitle", "_xPTitle", "_xPNeeded", "_health", "_evasion", "_actionPoints", "_weightTitle", "_weightValue" })
                Battle.Set(panel, name, Battle.Text(name.Substring(1), stats));
            var weaponTexts = Battle.UiNode("Weapons", panelRect).transform;
            foreach (var name in new[] { "_mainAmmoTitle", "_mainAmmoInClip", "_mainDamage", "_secondaryAmmoTitle", "_secondaryAmmoInClip", "_secondaryDamage" })
                Battle.Set(panel, name, Battle.Text(name.Substring(1), weaponTexts));
            panel._tipText = Battle.Text("Tip", panelRect, "Right-click an item to take it");
            panel._takeAll = Button("TakeAll", panelRect, "Take all");
            var close = Button("Close", panelRect, "X");
            panel._close = close.gameObject;
            var closeButton = close.gameObject.AddComponent<CloseButton>();
            closeButton._closeButton = close;
            closeButton._parentPanelToClose = panelRect.GetComponent<CanvasGroup>();
            dialogs.Add(DialogType.InventoryDialog, panel.gameObject);
        }
    }
}
