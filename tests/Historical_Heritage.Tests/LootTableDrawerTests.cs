/*
 * Drives the custom loot table drawer that the plugin attaches to its config entries. It uses a
 * recording GUILayout that exposes the drawn entries and accepts scripted typing and button
 * presses. A scripted edit is applied on the next Draw, so every change is followed by another
 * Draw before the value is checked. Tables are lines of prefab, min, max and weight; drawing drops
 * comment and blank lines and keeps lines with fewer fields.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using UnityEngine;
using Xunit;
using ConfigurationManagerAttributes = Historical_Heritage.Historical_HeritagePlugin.ConfigurationManagerAttributes;

namespace Historical_Heritage.Tests
{
    public class LootTableDrawerTests
    {
        private static ConfigEntry<string> CrateLoot
        {
            get
            {
                // Looks up the small floating crate's settings; the TryGet result is ignored, so a
                // missing entry throws when LootTable is read.
                WaterContainerConfig.TryGet("ShipwreckFloatingCrateSmallDO", out var crate);
                return crate.LootTable;
            }
        }

        /// <summary>
        /// One GUI pass of a configuration manager: it calls the custom drawer found in the tags.
        /// </summary>
        private static void Draw(ConfigEntryBase entry)
        {
            // The drawer is taken from the crate entry's tags but works on any entry, as the
            // second test shows with a fresh file.
            Action<ConfigEntryBase> drawer = CrateLoot.Description.Tags.OfType<ConfigurationManagerAttributes>().Single().CustomDrawer;
            GUILayout.BeginPass();
            drawer(entry);
        }

        /// <summary>
        /// Distinct non-negative row indexes minus one; the tests expect this to equal the number
        /// of lines with at least four comma-separated fields.
        /// </summary>
        private static int Rows => GUILayout.Entries.Where(entry => entry.Row >= 0).Select(entry => entry.Row).Distinct().Count() - 1;

        [Fact]
        public void Loot_table_editor_shows_rows_and_stores_trimmed_edits()
        {
            TestHost.Load();
            ConfigEntry<string> loot = CrateLoot;
            string original = loot.Value;
            try
            {
                Draw(loot);
                Assert.Equal(new[] { "Prefab", "Min", "Max", "Weight" },
                    GUILayout.Entries.Where(entry => entry.Kind == GUILayout.EntryKind.Label).Select(entry => entry.Text));
                Assert.Equal(original.Split('\n').Count(line => line.Split(',').Length >= 4), Rows);

                // Text typed with padding into row 0's first field must be stored trimmed, with
                // the rest of the table unchanged.
                GUILayout.TypeInto(0, "  Amber ");
                Draw(loot);
                Assert.StartsWith("Amber,1,1,2\nDraughtShipSailDO,1,1,4\n", loot.Value);
            }
            finally
            {
                loot.Value = original;
            }
        }

        [Fact]
        public void Loot_table_editor_removes_adds_and_keeps_short_lines()
        {
            TestHost.Load();
            ConfigFile file = new ConfigFile(Path.Combine(TestHost.Root, "loot.cfg"), false);
            // The default value mixes a # comment, a blank line, a CRLF ending, a short line and a
            // // note to exercise normalization.
            ConfigEntry<string> loot = file.Bind("Loot", "Table", "# comment\n\nA,1,2,3\r\nshort,1\n// note\nB,1,1,1", "Loot.");

            Draw(loot);
            Assert.Equal(2, Rows);
            // Drawing alone rewrites the value: comments and blanks are removed, CRLF becomes LF,
            // and the short line is kept but not counted as a row.
            Assert.Equal("A,1,2,3\nshort,1\nB,1,1,1", loot.Value);

            // Removes row index 1, which is B because the short line has no row.
            GUILayout.Press("X", 1);
            Draw(loot);
            Assert.Equal("A,1,2,3\nshort,1", loot.Value);

            // Adding appends a placeholder line with amounts of 1 and weight 1.
            GUILayout.Press("+ Add Entry");
            Draw(loot);
            Assert.Equal("A,1,2,3\nshort,1\nItemPrefab,1,1,1", loot.Value);
        }
    }
}
