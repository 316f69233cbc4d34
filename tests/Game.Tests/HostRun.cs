// Runs the host program as a player would: a scene, commands on standard input, its output read back.
// Each run is its own process with its own data folder, so no run sees another's engine state.
using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    public static class HostRun
    {
        /// <summary>A new, empty data folder (saves and PlayerPrefs).</summary>
        public static string NewDataDir()
        {
            var d = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        public static string Run(string scene, string commands, string dataDir = null)
        {
            var host = typeof(Host.GameHost).Assembly.Location;
            var psi = new ProcessStartInfo("dotnet", $"\"{host}\" {scene}")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            };
            psi.Environment["GAME_DATA_DIR"] = dataDir ?? NewDataDir();
            using var p = Process.Start(psi);
            var err = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
            p.StandardInput.Close();
            var output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(600_000)) { p.Kill(true); throw new TimeoutException("the host did not end"); }
            return output + err.Result;
        }
    }
}
