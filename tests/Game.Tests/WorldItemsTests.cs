// Scene 5, World: chests, lockpicks, loot and the inventory (issue 10), as a player runs them through the host.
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
    }
}
