// Scene 5, World: chests, lockpicks, loot and the inventory (issue 10), as a player runs them through the host.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class WorldItemsTests
    {
        const string Generated = "until World World.IsWorldGenerated\nframes 1\n";
        const string Loot = "Canvas/LootMenu(Clone)/Container/";

        static string Run(string commands, string seed = null)
        {
            System.Environment.SetEnvironmentVariable("WORLD_SEED", seed);
            try { return HostRun.Run("World", Generated + commands); }
            finally { System.Environment.SetEnvironmentVariable("WORLD_SEED", null); }
        }

        /// <summary>A chest too far: the active unit walks there; near: the loot menu lists the items rolled
        /// once; a click moves one into the hero's inventory; closed and opened again, the rest is there.</summary>
        [Fact]
        public void AChestFarAwayIsWalkedToAndItsLootTaken()
        {
            var o = Run("ground 40 123\nscreen\nwait 5\nground 40 123.45\nscreen\nclick " + Loot + "Weapon(Clone)\n" +
                        "get World/Cowboy 0 CowboyUnitView._hero.InventoryController.MainWeapon.Name\n" +
                        "click Canvas/LootMenu(Clone)/Close\nget WorldNavigator WorldNavigator.IsInterfaceMode\nground 40 123.45\nscreen\n");
            Assert.DoesNotContain("Exception", o);
            Assert.Contains("Canvas/InfoText \"Character too far to make an action\"", o);
            Assert.Contains(Loot + "Weapon(Clone)/Icon <WUNBUSTER_1894>\n" + Loot + "Weapon(Clone)/Icon <TRIPLE_DERRINGER>", o);
            Assert.Contains("MainWeapon.Name = 1894 Winbuster", o);
            Assert.Contains("IsInterfaceMode = False", o);
            Assert.Matches(@"Canvas/LootMenu\(Clone\)/Title ""Chest""\n[^\n]*<TRIPLE_DERRINGER>\nCanvas/LootMenu\(Clone\)/Close", o);
        }

        /// <summary>A locked chest (at an outpost) without lockpicks says so; with one, the dialog shows the
        /// chance, and using it rolls: opened, the lockpick spent, 15 experience.</summary>
        [Fact]
        public void ALockedChestWantsALockpick()
        {
            var o = Run("ground 49 55\nwait 12\nground 48.6 55.45\nscreen\nclick Canvas/InfoDialog(Clone)/Close\n" +
                        "ground 27 66\nwait 9\nground 26.6 66.45\nclick Canvas/LootMenu(Clone)/Close\n" +
                        "ground 16 66\nwait 7\nground 15.6 66.45\nclick Canvas/LootMenu(Clone)/Close\n" +
                        "ground 43 55\nwait 12\nground 42.6 55.45\nclick " + Loot + "Consumable(Clone)\nclick Canvas/LootMenu(Clone)/Close\n" +
                        "ground 49 55\nwait 5\nground 48.6 55.45\nscreen\nclick Canvas/LockpickDialog(Clone)/Use1\nscreen\n" +
                        "get World/Cowboy 0 CowboyUnitView._hero.inventory.itemManager.items\nget World/Cowboy 0 CowboyUnitView._hero.exp\n", seed: "5");
            Assert.DoesNotContain("Exception", o);
            Assert.Contains("Canvas/InfoDialog(Clone)/Title \"CHEST IS LOCKED\"", o);
            Assert.Contains("Canvas/LockpickDialog(Clone)/Chance \"CHANCE TO OPEN THE CHEST IS 35 PERCENT\"", o);
            Assert.Contains("Canvas/LockpickDialog(Clone)/Lockpicks \"YOU HAVE 1 LOCK PICK\"", o);
            Assert.Contains(Loot + "Consumable(Clone)/Icon <BAG_SMALL>", o);
            Assert.Contains("itemManager.items = []", o);
            Assert.Contains("_hero.exp = 15", o);
        }

        /// <summary>The active unit's button opens its inventory: the weapons it was given in their slots (the
        /// first two), the bag packed (the rest).
        /// An item picked up follows the pointer (the host's move), drops on a bag cell, on a weapon slot
        /// (swapping with what is there); a right-click shows a weapon's stats; dropped on a teammate's
        /// button it goes to him; his button then shows his inventory, the interface mode kept; Close ends it.</summary>
        [Fact]
        public void TheInventoryMovesSwapsUsesAndHandsOverItems()
        {
            const string Inv = "Canvas/Inventory(Clone)";
            var (host, output) = WorldSquadTests.InProcess();
            var hero = WorldNavigator.instance.UnitsController.Cowboys[0].Hero;
            foreach (var type in new[] { ItemType.THROWING_KNIFE, ItemType.WINBUSTER_1887_LEVER_ACTION, ItemType.BOARD_WITH_NAILS, ItemType.BRASS_KNUCKELS })
                Assert.True(hero.InventoryController.tryToAddItem(WorldNavigator.instance.generateItem(type, ItemClass.WEAPON)));
            host.Run(new StringReader("click Canvas/Squad/Cowboy 0\nscreen\ntree " + Inv + "/Bag\n" +
                        // the knife from its slot to the bag's cell (240, 0)
                        "click " + Inv + "/MainWeapon/Weapon(Clone)\nhover " + Inv + "/Bag\nmove 5259.77 10314.71\nframes 1\nclick " + Inv + "\ntree " + Inv + "/Bag\n" +
                        // the board onto the empty main slot, then the knuckles onto it: the board is picked up, put in the bag
                        "click " + Inv + "/Bag/Weapon(Clone)\nhover " + Inv + "/MainWeapon\nmove 5349.77 10524.71\nframes 1\nclick " + Inv + "\n" +
                        "get World/Cowboy 0 CowboyUnitView._hero.InventoryController.MainWeapon.Name\n" +
                        "click " + Inv + "/Bag/Weapon(Clone)\nhover " + Inv + "/MainWeapon\nmove 5289.77 10494.71\nframes 1\nclick " + Inv + "\n" +
                        "get World/Cowboy 0 CowboyUnitView._hero.InventoryController.MainWeapon.Name\n" +
                        "hover " + Inv + "/Bag\nmove 5439.77 10584.71\nframes 1\nclick " + Inv + "\ntree " + Inv + "/Bag\n" +
                        "rclick " + Inv + "/Bag/Weapon(Clone)\nscreen\n" +
                        "click " + Inv + "/Bag/Weapon(Clone)\nclick Canvas/Squad/Cowboy 1\nget World/Cowboy 1 CowboyUnitView._hero.InventoryController.MainWeapon.Name\n" +
                        // his button shows his inventory; the world under it takes no clicks
                        "click Canvas/Squad/Cowboy 1\nframes 2\nget WorldNavigator WorldNavigator.IsInterfaceMode\nrground 40 118\nframes 25\ntree World/Cowboy 1\n" +
                        "click " + Inv + "/Close\nget WorldNavigator WorldNavigator.IsInterfaceMode\n"));
            var o = output.ToString();
            Assert.DoesNotContain("Exception", o);
            Assert.Contains(Inv + "/MainWeapon/Weapon(Clone)/Icon <THROWING_KNIFE>\n" + Inv + "/SecondaryWeapon/Weapon(Clone)/Icon <WINBUSTER_1887_LEVER_ACTION>", o);
            Assert.Contains(Inv + "/Stats/health \"30/30\"", o);
            Assert.Contains("Bag (-200, -50) [InventoryBagSlotView]\n  Weapon(Clone) (0, 0) [", o);
            Assert.Contains("\n  Weapon(Clone) (240, 0) [", o);
            Assert.Contains("MainWeapon.Name = Board with nails", o);
            Assert.Contains("MainWeapon.Name = Brass knuckles", o);
            Assert.Contains("\n  Weapon(Clone) (360, 240) [", o);
            Assert.Contains("Canvas/InfoText \"Throwing knife: Damage: 3, Accuracy: 80, AP: 2\"", o);
            Assert.Contains("Cowboy 1 CowboyUnitView._hero.InventoryController.MainWeapon.Name = Throwing knife", o);
            Assert.Contains("IsInterfaceMode = True\n", o);
            Assert.Contains("Cowboy 1 (46.5, 0.17, 123.5)", o);
            Assert.Contains("IsInterfaceMode = False", o);
        }

        /// <summary>Right-click in the inventory: a bandage at full hit points and food at full satiety are
        /// refused and stay.</summary>
        [Fact]
        public void HealAndFoodAreRefusedWhenFull()
        {
            var (host, output) = WorldSquadTests.InProcess();
            var hero = WorldNavigator.instance.UnitsController.Cowboys[0].Hero;
            foreach (var type in new[] { ItemType.BANDAGE, ItemType.CARROT })
                Assert.True(hero.InventoryController.tryToAddItem(ConsumableItemFactory.getItemByType(type, 1)));
            host.Run(new StringReader("click Canvas/Squad/Cowboy 0\n" +
                        "rclick Canvas/Inventory(Clone)/Bag/Consumable(Clone)\nscreen\n" +
                        "click Canvas/Inventory(Clone)/Bag/Consumable(Clone)\nhover Canvas/Inventory(Clone)/Bag\nframes 1\nclick Canvas/Squad/Cowboy 1\n" +
                        "rclick Canvas/Inventory(Clone)/Bag/Consumable(Clone)\nscreen\n"));
            var o = output.ToString();
            Assert.DoesNotContain("Exception", o);
            Assert.Matches(@"InfoText ""Cowboy health points are already full""\n(Canvas[^\n]*\n)*?[^\n]*Bag/Consumable\(Clone\)/Icon <BANDAGE>", o);
            Assert.Matches(@"InfoText ""Cowboy doesn't need food""\n(Canvas[^\n]*\n)*?[^\n]*Bag/Consumable\(Clone\)/Icon <CARROT>", o);
        }

        /// <summary>With the inventory open, a click on the active unit leaves no active unit: a right-click
        /// on an item then does nothing.</summary>
        [Fact]
        public void ARightClickWithNoActiveUnitDoesNothing()
        {
            var (host, output) = WorldSquadTests.InProcess();
            var hero = WorldNavigator.instance.UnitsController.Cowboys[0].Hero;
            var carrot = ConsumableItemFactory.getItemByType(ItemType.CARROT, 1);
            Assert.True(hero.InventoryController.tryToAddItem(carrot));
            host.Run(new StringReader("click Canvas/Squad/Cowboy 0\nclick World/Cowboy 0\nrclick Canvas/Inventory(Clone)/Bag/Consumable(Clone)\nframes 1\n"));
            Assert.DoesNotContain("Exception", output.ToString());
            Assert.Null(WorldNavigator.instance.UnitsController.ActiveUnit);
            Assert.Contains(carrot, hero.inventory.itemManager.items);
        }

        /// <summary>A weapon put into a dead body's weapon slot and right-clicked goes to the active hero and
        /// leaves the body's slot.</summary>
        [Fact]
        public void ARightClickTakesAWeaponFromABodysWeaponSlot()
        {
            const string Inv = "Canvas/Inventory(Clone)";
            var (host, output) = WorldSquadTests.InProcess();
            var body = WorldNavigator.instance.UnitsController.Npcs[0].Hero;
            Assert.True(body.InventoryController.tryToAddItemToBag(WorldNavigator.instance.generateItem(ItemType.THROWING_KNIFE, ItemClass.WEAPON)));
            host.Run(new StringReader("click World/Npc 0\nwait 30\nclick World/Npc 0\n" +
                                      "click " + Inv + "/Bag/Weapon(Clone)\nhover " + Inv + "/MainWeapon\nmove -1182.98 -734.08\nframes 1\nclick " + Inv + "\n" +
                                      "get World/Npc 0 CowboyUnitView._hero.InventoryController.MainWeapon.Name\nrclick " + Inv + "/MainWeapon/Weapon(Clone)\n"));
            Assert.DoesNotContain("Exception", output.ToString());
            Assert.Contains("InventoryController.MainWeapon.Name = Throwing knife", output.ToString());
            Assert.Equal("Throwing knife", WorldNavigator.instance.UnitsController.ActiveUnit.Hero.InventoryController.MainWeapon.Name);
            Assert.Null(body.InventoryController.MainWeapon);
        }

        /// <summary>No widget finds no slot.</summary>
        [Fact]
        public void NoWidgetIsPutInASlot()
        {
            Assert.False(new InventoryUIManager().TryToPutItemInSlot(null, UnityEngine.Vector2.zero));
        }

        /// <summary>A dead body's inventory (clicked from near) shows its stats, Take all and the tip; Take all
        /// moves the body's items into the active hero's bag.</summary>
        [Fact]
        public void ADeadBodysInventoryOffersTakeAll()
        {
            var (host, output) = WorldSquadTests.InProcess();
            var body = WorldNavigator.instance.UnitsController.Npcs[0].Hero;
            var carrot = ConsumableItemFactory.getItemByType(ItemType.CARROT, 1);
            Assert.True(body.InventoryController.tryToAddItem(carrot));
            host.Run(new StringReader("click World/Npc 0\nwait 30\nclick World/Npc 0\nscreen\nclick Canvas/Inventory(Clone)/TakeAll\nclick Canvas/Inventory(Clone)/Close\n" +
                                      "get WorldNavigator WorldNavigator.IsInterfaceMode\n"));
            var o = output.ToString();
            Assert.DoesNotContain("Exception", o);
            Assert.Contains("Canvas/Inventory(Clone)/Stats/health \"0/30\"\n", o);
            Assert.Contains("Canvas/Inventory(Clone)/TakeAll [button]", o);
            Assert.Contains("IsInterfaceMode = False", o);
            Assert.Contains(carrot, WorldNavigator.instance.UnitsController.ActiveUnit.Hero.inventory.itemManager.items);
            Assert.Empty(body.inventory.itemManager.items);
        }

        /// <summary>The bag (12 x 8 cells) packs 48 two-cell items; one more cell does not fit.</summary>
        [Fact]
        public void TheBagPacksItsGridAndRefusesWhatDoesNotFit()
        {
            List<PreviewItem> Items(int twoCells, int oneCell) =>
                Enumerable.Range(0, twoCells + oneCell).Select(i => new PreviewItem(ConsumableItemFactory.getItemByType(i < twoCells ? ItemType.PUMPKIN : ItemType.CARROT, 1))).ToList();
            var packer = new InventoryItemPacker();
            var full = Items(48, 0);
            packer.Pack(full);
            Assert.Null(packer.GetExcessItemWidget());
            Assert.Equal(48, full.Select(p => (p.Position.x, p.Position.y)).Distinct().Count());
            Assert.All(full, p => Assert.True(p.Position.x + p.Width <= 720 && p.Position.y + p.Height <= 480));
            packer.Pack(Items(48, 1));
            Assert.NotNull(packer.GetExcessItemWidget());
        }
    }
}
