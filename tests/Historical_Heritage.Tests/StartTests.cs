/*
 * Smoke tests of plugin startup: Awake writes the config sections and installs Harmony patches, an
 * old plugin folder is removed, shader warnings are kept out of the Unity log, and the
 * shipupgrades console command lists galleon upgrade materials.
 */
using System.IO;
using System.Linq;
using BepInEx;
using HarmonyLib;
using UnityEngine;
using Xunit;

namespace Historical_Heritage.Tests
{
    public class StartTests
    {
        [Fact]
        public void Awake_runs_to_its_end()
        {
            TestHost.Load();

            string text = File.ReadAllText(TestHost.ConfigFilePath);
            Assert.Contains("[General]", text);
            Assert.Contains("[Ship - Upgrades]", text);
            Patches patches = Harmony.GetPatchInfo(AccessTools.Method(typeof(ZNetScene), "Awake"));
            Assert.Contains(patches.Postfixes, patch => patch.owner == "Solrirex.Historical_Heritage");
            Assert.NotNull(Harmony.GetPatchInfo(AccessTools.Method(typeof(Door), "SetState")));
        }

        [Fact]
        public void Old_folder_is_removed_and_its_absence_is_fine()
        {
            TestHost.Load();

            // The folder is already gone after Load; calling Run again must not throw, and a
            // removal message has been logged.
            Assert.False(Directory.Exists(Path.Combine(Paths.PluginPath, "DistantOrigins")));
            DeleteFolder.Run();
            Assert.Contains(TestHost.ModLog, line => line.Contains("Removed old folder"));
        }

        [Fact]
        public void Shader_warnings_are_filtered_from_the_log()
        {
            TestHost.Load();

            Debug.LogWarning("Shader 'Custom/Water' is not supported on this GPU");
            Debug.LogWarning("Unsupported shader: Standard (Specular)");
            Debug.LogWarning("Mesh has no normals");

            // Warnings about unsupported shaders are dropped, while unrelated warnings still reach
            // the log.
            Assert.DoesNotContain(TestHost.EngineLog, line => line.Contains("Custom/Water") || line.Contains("Specular"));
            Assert.Contains(TestHost.EngineLog, line => line.Contains("Mesh has no normals"));
        }

        [Fact]
        public void Console_command_lists_the_ship_upgrade_materials()
        {
            TestHost.Load();

            var output = Terminal.RunLine("shipupgrades");

            // Six output lines start with ShipGalleon, one of them for the black sail material.
            Assert.Equal(6, output.Count(line => line.StartsWith("ShipGalleon")));
            Assert.Contains(output, line => line.StartsWith("ShipGalleonSailBlackDO"));
        }
    }
}
