// Scene 5, World: chests, lockpicks, loot and the inventory (issue 10), as a player runs them through the host.
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class WorldItemsTests
    {
        const string Generated = "until World World.IsWorldGenerated\nframes 1\n";

        [Fact]
        public void LootPointsBecomeChestsThatAskForACowboy()
        {
            var o = HostRun.Run("World", Generated + "tree World\nground 76 43\nscreen\n");
            Assert.DoesNotContain("Exception", o);
            Assert.Matches(@"\n  Chest\(Clone\) \(76, 0.17, 43\) \[MeshRenderer, BoxCollider, LootableContainerView\]", o);
            Assert.Contains("Canvas/InfoText \"Please select the cowboy to make an action\"", o);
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
