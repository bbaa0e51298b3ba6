/*
 * Checks the plugin's BepInEx configuration. It covers how entries are written to the file, which
 * entries are registered with ServerSync, and how a toggle reaches the upgrade remove button. It
 * also covers the config version reset, live reload after the file is edited, and the per-prefab
 * shipwreck settings. Tests that change shared config values or the shared file restore them in
 * finally, since all tests use the same loaded plugin. The live reload test polls with
 * TestHost.WaitFor after each write.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using CannonFire;
using HarmonyLib;
using ServerSync;
using ShipUpgrades;
using UnityEngine;
using Xunit;

namespace Historical_Heritage.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// ConfigSync is a private static field, so it is read by reflection.
        /// </summary>
        private static ConfigSync PluginConfigSync =>
            (ConfigSync)AccessTools.Field(typeof(Historical_HeritagePlugin), "ConfigSync").GetValue(null);

        [Fact]
        public void Entries_are_bound_with_sync_suffixes_and_registered()
        {
            string text = File.ReadAllText(TestHost.ConfigFilePath);

            // Synced entries get the [Synced with Server] suffix in their description, and toggles
            // are written as On or Off.
            Assert.Contains("## If on, the remove button is available and upgrades can be refunded. [Synced with Server]", text);
            Assert.Contains("Enable Upgrade Removal = On", text);
            Assert.Contains("Enable Generated Configs = Off", text);
            Assert.False(PieceManager.BuildPiece.ConfigurationEnabled);

            ConfigSync sync = PluginConfigSync;
            string[] registered = sync.AllConfigs.Select(entry => entry.BaseConfig.Definition.Key).ToArray();
            Assert.Contains("Enable Ship Announcer", registered);
            Assert.Contains("Enable Cannon Owner", registered);
            // Enable Generated Configs is not registered for sync, and Lock Configuration is the
            // locking entry.
            Assert.DoesNotContain("Enable Generated Configs", registered);
            Assert.Equal("Lock Configuration", sync.LockingConfig.BaseConfig.Definition.Key);

            var removal = (ConfigEntry<Historical_HeritagePlugin.Toggle>)TestHost.Plugin.Config[new ConfigDefinition("Ship - Upgrades", "Enable Upgrade Removal")];
            // With removal off, a newly created remove button deactivates itself; finally turns
            // removal back on for the other tests.
            removal.Value = Historical_HeritagePlugin.Toggle.Off;
            try
            {
                var button = new GameObject("RemoveButton").AddComponent<ShipUpgradeRemoveButton>();
                Assert.False(button.gameObject.activeSelf);
            }
            finally
            {
                removal.Value = Historical_HeritagePlugin.Toggle.On;
            }
        }

        [Fact]
        public void Older_config_file_is_reset_and_same_version_keeps_edits()
        {
            TestHost.Load();

            // Load found an older config version, so the reset ran: the version line is rewritten
            // and the log records the reset.
            Assert.True(RandomSpeakShip.ParrotEnabled);
            Assert.Contains("Version = 2.1.5", File.ReadAllText(TestHost.ConfigFilePath));
            Assert.Contains(TestHost.ModLog, line => line.Contains("[ConfigVersionManager] Config reset applied."));

            string path = Path.Combine(TestHost.Root, "same-version.cfg");
            // A file already at the current version must keep its edited Speed of 7 and must not
            // call the reset callback.
            File.WriteAllText(path, "[Config Version]\nVersion = 2.1.5\n\n[General]\nSpeed = 7\n");
            ConfigFile own = new ConfigFile(path, true);
            ConfigEntry<int> speed = own.Bind("General", "Speed", 1, "Speed.");
            bool reset = false;
            ConfigVersionManager.Initialize("Historical_Heritage", "2.1.5", own, () => reset = true);

            Assert.Equal(7, speed.Value);
            Assert.False(reset);
        }

        [Fact]
        public void Edited_config_file_reaches_the_game_without_restart()
        {
            string original = File.ReadAllText(TestHost.ConfigFilePath);
            try
            {
                // Four entries are flipped in the file itself; the changes must apply without a
                // reload call, including hiding every existing remove button.
                File.WriteAllText(TestHost.ConfigFilePath, original
                    .Replace("Enable Upgrade Removal = On", "Enable Upgrade Removal = Off")
                    .Replace("Enable Ship Parrot = On", "Enable Ship Parrot = Off")
                    .Replace("Enable Ship Announcer = On", "Enable Ship Announcer = Off")
                    .Replace("Enable Cannon Owner = Off", "Enable Cannon Owner = On"));

                Assert.True(TestHost.WaitFor(() => !ShipUpgradeRemoveButton.RemoveFeatureEnabled && CannonFireConfig.UseOwner));
                var buttons = Resources.FindObjectsOfTypeAll<ShipUpgradeRemoveButton>();
                Assert.NotEmpty(buttons);
                Assert.All(buttons, button => Assert.False(button.gameObject.activeSelf));
                Assert.False(RandomSpeakShip.ParrotEnabled);
                Assert.False(RandomSpeakShip.AnnouncerEnabled);

                // An unparsable first line logs a loading issue and leaves the last applied values
                // in place, so removal stays off.
                File.WriteAllText(TestHost.ConfigFilePath, "this line does not parse\n" + original);
                Assert.True(TestHost.WaitFor(() => TestHost.ModLog.Any(line => line.Contains("There was an issue loading your Solrirex.Historical_Heritage.cfg"))));
                Assert.False(ShipUpgradeRemoveButton.RemoveFeatureEnabled);

                // Writing the original text back restores removal, the parrot and every button,
                // and returns Cannon Owner to Off.
                File.WriteAllText(TestHost.ConfigFilePath, original);
                Assert.True(TestHost.WaitFor(() => ShipUpgradeRemoveButton.RemoveFeatureEnabled && RandomSpeakShip.ParrotEnabled));
                Assert.All(Resources.FindObjectsOfTypeAll<ShipUpgradeRemoveButton>(), button => Assert.True(button.gameObject.activeSelf));
                Assert.False(CannonFireConfig.UseOwner);
            }
            finally
            {
                // Restores the file and waits for it to apply, so later tests see the default
                // values.
                File.WriteAllText(TestHost.ConfigFilePath, original);
                TestHost.WaitFor(() => ShipUpgradeRemoveButton.RemoveFeatureEnabled && !CannonFireConfig.UseOwner);
            }
        }

        [Fact]
        public void Shipwreck_spawn_settings_are_bound_per_prefab_and_synced()
        {
            TestHost.Load();
            string text = File.ReadAllText(TestHost.ConfigFilePath);

            foreach (string section in new[] { "Ship Full", "Ship Forepart", "Ship Afterpart", "Crate Large", "Crate Medium", "Crate Small" })
            {
                // Takes the text between this section header and the next one; each shipwreck
                // section must hold 13 key = value lines.
                string block = text.Split("[Shipwreck - " + section + "]")[1].Split("\n[")[0];
                Assert.Equal(13, block.Split('\n').Count(line => line.Contains(" = ")));
            }

            // The lookup ignores case, and an empty name finds nothing.
            Assert.True(WaterContainerConfig.TryGet("shipwreckfloatingcratesmalldo", out var small));
            Assert.Equal(1, small.ContainerWidth.Value);
            Assert.False(WaterContainerConfig.TryGet("", out _));
            // The loot table entry is synced through the plugin's ConfigSync.
            Assert.Contains(PluginConfigSync.AllConfigs, entry => entry.BaseConfig == small.LootTable);
            Assert.True(WaterContainerConfig.TryGet("ShipwreckFloatingShipFullDO", out var full));
            // The full ship uses container variants and has three variant names.
            Assert.True(full.UseContainerVariants);
            Assert.Equal(3, full.ContainerVariantNames.Length);

            var enabled = (ConfigEntry<bool>)TestHost.Plugin.Config[new ConfigDefinition("Shipwreck - Global", "Enabled")];
            Assert.True(WaterContainerConfig.IsEnabled());
            // IsEnabled follows the global Enabled entry directly; the value is set back to true
            // afterwards.
            enabled.Value = false;
            Assert.False(WaterContainerConfig.IsEnabled());
            enabled.Value = true;
        }
    }
}
