using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheHostStartsTheMainMenuScene()
        {
            var output = HostRun.Run("", "frames 1\ntree");
            Assert.Contains("MainMenu", output);
        }
    }
}
