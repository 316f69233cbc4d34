// Scene 5, World: the world's menu, and its sound and video settings dialogs, kept in vgstorage.dat
// across a restart of the host.
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test runs the World scene as a separate host process through HostRun.Run and checks the
    /// returned text. The settings tests pass a shared data directory so that a second run can read
    /// what the first one saved.
    /// </summary>
    public class WorldMenuTests
    {
        /// <summary>
        /// Every script starts with this line, so the commands after it run only once
        /// World.IsWorldGenerated reads true.
        /// </summary>
        const string Generated = "until World World.IsWorldGenerated\n";
        /// <summary>
        /// Prints an "IsInterfaceMode = True/False" line, which the tests look for in a given slice
        /// of the output.
        /// </summary>
        const string InterfaceMode = "get WorldNavigator WorldNavigator.IsInterfaceMode\n";

        [Fact]
        public void TheMenuEntersInterfaceModeResumeLeavesItAndQuitEndsTheGame()
        {
            var o = HostRun.Run("World", Generated + "click Canvas/MenuButton\n" + InterfaceMode + "screen\n" +
                "click Canvas/CommonMenu/Resume\n" + InterfaceMode + "screen\n" +
                "click Canvas/MenuButton\nclick Canvas/CommonMenu/Quit\nget World World.IsWorldGenerated");
            Assert.DoesNotContain("Exception", o);
            // Splitting on the click echo gives slices. parts[1] runs from the MenuButton click to
            // the Resume click, and parts[2] from Resume to the second MenuButton click, so each
            // flag value is tied to its moment.
            var parts = o.Split("> click Canvas/");
            Assert.Contains("IsInterfaceMode = True", parts[1]);
            Assert.Contains("Canvas/CommonMenu/Resume [button]", parts[1]);
            Assert.Contains("IsInterfaceMode = False", parts[2]);
            Assert.DoesNotContain("Canvas/CommonMenu/", parts[2]);
            // Quitting ends the run, so the final "get" command is never echoed.
            Assert.Contains("Application.Quit\n[the game quit]", o);
            Assert.DoesNotContain("> get World World", o);
        }

        [Fact]
        public void SoundSettingsSetTheVolumesAndCloseSavesThemForTheNextStart()
        {
            // The same directory is passed to both runs so the second start loads the first run's
            // saved settings.
            var dir = HostRun.NewDataDir();
            var o = HostRun.Run("World", Generated + "click Canvas/MenuButton\nclick Canvas/CommonMenu/Sound\nscreen\n" +
                "set Canvas/SoundSettings(Clone)/MusicVolume 30\nget Music AudioSource.volume\n" +
                "set Canvas/SoundSettings(Clone)/SfxVolume 0\nget GAZApplication GAZApplication.SoundOptions.Sounds\n" +
                "click Canvas/SoundSettings(Clone)/Close\nframes 1\n" + InterfaceMode + "screen", dir);
            Assert.DoesNotContain("Exception", o);
            // Read from the dump taken before any "set", so this shows the starting value.
            Assert.Contains("SfxVolume [slider 100 of 0..100]", o);
            // Setting the music slider to 30 gives a volume of 0.24. The second run expects the
            // same 0.24 before the menu is opened.
            Assert.Contains("AudioSource.volume = 0.24", o);
            Assert.Contains("SoundOptions.Sounds = False", o);
            Assert.Contains("IsInterfaceMode = False", o);
            // Only the text after the last "> screen" is searched, which proves the dialog is gone
            // after Close.
            Assert.DoesNotContain("SoundSettings", o.Substring(o.LastIndexOf("> screen")));

            // This reads the volume before the menu opens, so the value must come from loading at
            // start.
            o = HostRun.Run("World", Generated + "get Music AudioSource.volume\nclick Canvas/MenuButton\nclick Canvas/CommonMenu/Sound\nscreen", dir);
            Assert.Contains("AudioSource.volume = 0.24", o);
            Assert.Contains("SfxVolume [slider 0 of 0..100]", o);
            Assert.Contains("MusicVolume [slider 30 of 0..100]", o);
        }

        [Fact]
        public void VideoSettingsApplyCloseSavesThemAndTheNextStartLoadsThem()
        {
            var dir = HostRun.NewDataDir();
            var o = HostRun.Run("World", Generated + "click Canvas/MenuButton\nclick Canvas/CommonMenu/Video\nscreen\n" +
                "set Canvas/VideoSettings/Quality Low\nset Canvas/VideoSettings/Resolution 1600X900\n" +
                "set Canvas/VideoSettings/VSync false\nset Canvas/VideoSettings/FullScreen false\nset Canvas/VideoSettings/ZoomCameraOnHit false\n" +
                "get QualitySettings.vSyncCount\nget Screen.width\nget Screen.height\n" +
                "click Canvas/VideoSettings/Close\n" + InterfaceMode + "screen", dir);
            Assert.DoesNotContain("Exception", o);
            // These are the defaults dumped before the sets; "of 6" and "of 2" are option counts.
            Assert.Contains("Quality [dropdown 'Ultra' of 6]", o);
            Assert.Contains("Resolution [dropdown '1920X1080' of 2]", o);
            Assert.Contains("vSyncCount = 0", o);
            // The trailing newline keeps a longer number, such as 16000, from matching.
            Assert.Contains("Screen.width = 1600\n", o);
            Assert.Contains("Screen.height = 900\n", o);
            Assert.Contains("IsInterfaceMode = False", o);
            Assert.DoesNotContain("Canvas/VideoSettings/", o.Substring(o.LastIndexOf("> screen")));

            // This is a fresh run on the same directory; full screen and zoom-on-hit are read
            // before any menu click.
            o = HostRun.Run("World", Generated + "get Screen.fullScreen\nget GameConfig.CAMERA_MOVE_ON_HIT_IS_ON\n" +
                "click Canvas/MenuButton\nclick Canvas/CommonMenu/Video\nscreen\nget Screen.width", dir);
            Assert.Contains("Screen.fullScreen = False", o);
            Assert.Contains("CAMERA_MOVE_ON_HIT_IS_ON = False", o);
            Assert.Contains("Quality [dropdown 'Low' of 6]", o);
            Assert.Contains("Resolution [dropdown '1600X900' of 2]", o);
            Assert.Contains("Screen.width = 1600\n", o);
            // "[ ]" is an unchecked toggle, so the saved VSync false is shown in the dialog.
            Assert.Contains("VSync [ ]", o);
        }
    }
}
