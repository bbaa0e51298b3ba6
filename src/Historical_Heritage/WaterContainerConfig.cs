/*
 * Binds the configuration for drifting shipwreck and crate spawns and their loot containers, with
 * one set of settings per prefab. Init stores the BepInEx config file and the ServerSync instance.
 * It then binds a global enable switch, and after that one section of spawn, container and
 * loot-table entries per prefab, registering every entry for synchronisation. The resulting
 * WaterSpawnConfig objects are kept in a case-insensitive dictionary keyed by prefab name, and the
 * same names go into TargetPrefabs, so other code can look them up through TryGet. Loot tables are
 * plain text with one ItemPrefab,StackMin,StackMax,Weight line per item, edited in the
 * configuration manager through a custom row-based drawer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;
using ServerSync;
using UnityEngine;
using ConfigurationManagerAttributes = Historical_Heritage.Historical_HeritagePlugin.ConfigurationManagerAttributes;

namespace Historical_Heritage
{
    internal static class WaterContainerConfig
    {
        /// <summary>
        /// Both are set by Init before any binding happens, because every Bind and AddConfigEntry
        /// call in this class goes through them.
        /// </summary>
        private static ConfigFile _config;
        private static ConfigSync _configSync;

        /// <summary>
        /// Stays null until Init runs, and IsEnabled treats that as disabled.
        /// </summary>
        private static ConfigEntry<bool> _enabled;

        /// <summary>
        /// Keys ignore case, so "shipwreckfloatingcratesmalldo" finds the same entry as
        /// "ShipwreckFloatingCrateSmallDO". Storing a second config under the same name replaces
        /// the first.
        /// </summary>
        internal static readonly Dictionary<string, WaterSpawnConfig> WaterConfigs =
            new Dictionary<string, WaterSpawnConfig>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Holds the same names as the WaterConfigs keys, also compared without case, so adding a
        /// repeated name leaves the set unchanged.
        /// </summary>
        internal static readonly HashSet<string> TargetPrefabs =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A compile-time constant returned by DebugLogsEnabled rather than a config entry, so it
        /// cannot be changed from the config file.
        /// </summary>
        private const bool DebugLogs = false;

        /// <summary>
        /// Lines are separated by \r\n, with blank lines between groups of items. Read with the
        /// format given in the Loot Table description, Coins,20,200,24 means prefab Coins, stack 20
        /// to 200, weight 24.
        /// </summary>
        private const string DefaultLoot_ShipwreckShipFull =
            "DraughtShipHullDO,1,1,9\r\nDraughtShipSailDO,1,1,4\r\nDraughtShipCannonDO,1,1,4\r\nDraughtShipNestDO,1,1,9\r\nDraughtShipLanternDO,1,1,9\r\nDraughtShipBrazierDO,1,1,9\r\nDraughtShipBellDO,1,1,12\r\nDraughtShipBarrelDO,1,1,9\r\nDraughtShipAnvilDO,1,1,9\r\nDraughtShipCartographyDO,1,1,9\r\nDraughtShipAnchorDO,1,1,9\r\nDraughtShipSeatingDO,1,1,12\r\nDraughtShipQuartersDO,1,1,9\r\nDraughtShipBoardingDO,1,1,10\r\nDraughtShipMistDO,1,1,8\r\nDraughtShipRepairDO,1,1,9\r\n\r\nCoins,20,200,24\r\nRuby,1,2,24\r\nAmberPearl,1,3,24\r\nSilverNecklace,1,3,24\r\nAmber,1,4,24\r\n\r\nChain,1,4,30\r\nFishingBait,6,20,30\r\nFineWood,6,20,30\r\nFeathers,5,10,30\r\nShipRopeDO,2,4,30\r\nBarrelRings,1,2,22\r\n\r\nShipRepairKitLargeDO,1,1,10\r\nShipRepairKitMediumDO,1,1,14\r\nShipRepairKitSmallDO,1,1,18\r\n";

        /// <summary>
        /// Same items as the full ship, but coins range from 10 to 120 instead of 20 to 200,
        /// ShipRopeDO starts at 1 instead of 2, and the three repair-kit weights are 8, 12 and 16
        /// instead of 10, 14 and 18.
        /// </summary>
        private const string DefaultLoot_ShipwreckShipForepart =
            "DraughtShipHullDO,1,1,9\r\nDraughtShipSailDO,1,1,4\r\nDraughtShipCannonDO,1,1,4\r\nDraughtShipNestDO,1,1,9\r\nDraughtShipLanternDO,1,1,9\r\nDraughtShipBrazierDO,1,1,9\r\nDraughtShipBellDO,1,1,12\r\nDraughtShipBarrelDO,1,1,9\r\nDraughtShipAnvilDO,1,1,9\r\nDraughtShipCartographyDO,1,1,9\r\nDraughtShipAnchorDO,1,1,9\r\nDraughtShipSeatingDO,1,1,12\r\nDraughtShipQuartersDO,1,1,9\r\nDraughtShipBoardingDO,1,1,10\r\nDraughtShipMistDO,1,1,8\r\nDraughtShipRepairDO,1,1,9\r\n\r\nCoins,10,120,24\r\nRuby,1,2,24\r\nAmberPearl,1,3,24\r\nSilverNecklace,1,3,24\r\nAmber,1,4,24\r\n\r\nChain,1,4,30\r\nFishingBait,6,20,30\r\nFineWood,6,20,30\r\nFeathers,5,10,30\r\nShipRopeDO,1,4,30\r\nBarrelRings,1,2,22\r\n\r\nShipRepairKitLargeDO,1,1,8\r\nShipRepairKitMediumDO,1,1,12\r\nShipRepairKitSmallDO,1,1,16\r\n";

        /// <summary>
        /// Identical to the forepart table except for Chain, whose weight is 24 instead of 30.
        /// </summary>
        private const string DefaultLoot_ShipwreckShipAfterpart =
            "DraughtShipHullDO,1,1,9\r\nDraughtShipSailDO,1,1,4\r\nDraughtShipCannonDO,1,1,4\r\nDraughtShipNestDO,1,1,9\r\nDraughtShipLanternDO,1,1,9\r\nDraughtShipBrazierDO,1,1,9\r\nDraughtShipBellDO,1,1,12\r\nDraughtShipBarrelDO,1,1,9\r\nDraughtShipAnvilDO,1,1,9\r\nDraughtShipCartographyDO,1,1,9\r\nDraughtShipAnchorDO,1,1,9\r\nDraughtShipSeatingDO,1,1,12\r\nDraughtShipQuartersDO,1,1,9\r\nDraughtShipBoardingDO,1,1,10\r\nDraughtShipMistDO,1,1,8\r\nDraughtShipRepairDO,1,1,9\r\n\r\nCoins,10,120,24\r\nRuby,1,2,24\r\nAmberPearl,1,3,24\r\nSilverNecklace,1,3,24\r\nAmber,1,4,24\r\n\r\nChain,1,4,24\r\nFishingBait,6,20,30\r\nFineWood,6,20,30\r\nFeathers,5,10,30\r\nShipRopeDO,1,4,30\r\nBarrelRings,1,2,22\r\n\r\nShipRepairKitLargeDO,1,1,8\r\nShipRepairKitMediumDO,1,1,12\r\nShipRepairKitSmallDO,1,1,16\r\n";

        /// <summary>
        /// Compared with the ship tables, coins range from 10 to 100, Ruby is always a stack of 1,
        /// and only the medium and small repair kits are listed.
        /// </summary>
        private const string DefaultLoot_CrateLarge =
            "DraughtShipHullDO,1,1,4\r\nDraughtShipSailDO,1,1,4\r\nDraughtShipCannonDO,1,1,4\r\nDraughtShipNestDO,1,1,9\r\nDraughtShipLanternDO,1,1,9\r\nDraughtShipBrazierDO,1,1,9\r\nDraughtShipBellDO,1,1,14\r\nDraughtShipBarrelDO,1,1,9\r\nDraughtShipAnvilDO,1,1,9\r\nDraughtShipCartographyDO,1,1,9\r\nDraughtShipAnchorDO,1,1,9\r\nDraughtShipSeatingDO,1,1,14\r\nDraughtShipQuartersDO,1,1,9\r\nDraughtShipBoardingDO,1,1,11\r\nDraughtShipMistDO,1,1,8\r\nDraughtShipRepairDO,1,1,8\r\n\r\nCoins,10,100,22\r\nRuby,1,1,22\r\nAmberPearl,1,2,22\r\nSilverNecklace,1,2,22\r\nAmber,1,4,22\r\n\r\nChain,1,4,24\r\nFishingBait,6,16,30\r\nFineWood,6,18,30\r\nFeathers,5,10,30\r\nShipRopeDO,1,4,30\r\nBarrelRings,1,2,22\r\n\r\nShipRepairKitMediumDO,1,1,8\r\nShipRepairKitSmallDO,1,1,12\r\n";

        /// <summary>
        /// Adds SurtlingCore, lowers coins to 1 to 60, and keeps only the small repair kit.
        /// </summary>
        private const string DefaultLoot_CrateMedium =
            "DraughtShipHullDO,1,1,2\r\nDraughtShipSailDO,1,1,4\r\nDraughtShipCannonDO,1,1,4\r\nDraughtShipNestDO,1,1,9\r\nDraughtShipLanternDO,1,1,9\r\nDraughtShipBrazierDO,1,1,9\r\nDraughtShipBellDO,1,1,14\r\nDraughtShipBarrelDO,1,1,9\r\nDraughtShipAnvilDO,1,1,9\r\nDraughtShipCartographyDO,1,1,9\r\nDraughtShipAnchorDO,1,1,9\r\nDraughtShipSeatingDO,1,1,14\r\nDraughtShipQuartersDO,1,1,9\r\nDraughtShipBoardingDO,1,1,11\r\nDraughtShipMistDO,1,1,8\r\nDraughtShipRepairDO,1,1,8\r\n\r\nCoins,1,60,22\r\nRuby,1,1,22\r\nAmberPearl,1,2,22\r\nSilverNecklace,1,2,22\r\nAmber,1,2,22\r\n\r\nChain,1,3,24\r\nFishingBait,6,12,30\r\nFineWood,6,12,30\r\nFeathers,4,10,30\r\nSurtlingCore,1,2,30\r\nShipRopeDO,1,3,26\r\nBarrelRings,1,2,22\r\n\r\nShipRepairKitSmallDO,1,1,8\r\n";

        /// <summary>
        /// Matches the medium crate table except for coins (1 to 40), Chain (1 to 2, weight 20) and
        /// ShipRopeDO (1 to 2).
        /// </summary>
        private const string DefaultLoot_CrateSmall =
            "DraughtShipHullDO,1,1,2\r\nDraughtShipSailDO,1,1,4\r\nDraughtShipCannonDO,1,1,4\r\nDraughtShipNestDO,1,1,9\r\nDraughtShipLanternDO,1,1,9\r\nDraughtShipBrazierDO,1,1,9\r\nDraughtShipBellDO,1,1,14\r\nDraughtShipBarrelDO,1,1,9\r\nDraughtShipAnvilDO,1,1,9\r\nDraughtShipCartographyDO,1,1,9\r\nDraughtShipAnchorDO,1,1,9\r\nDraughtShipSeatingDO,1,1,14\r\nDraughtShipQuartersDO,1,1,9\r\nDraughtShipBoardingDO,1,1,11\r\nDraughtShipMistDO,1,1,8\r\nDraughtShipRepairDO,1,1,8\r\n\r\nCoins,1,40,22\r\nRuby,1,1,22\r\nAmberPearl,1,2,22\r\nSilverNecklace,1,2,22\r\nAmber,1,2,22\r\n\r\nChain,1,2,20\r\nFishingBait,6,12,30\r\nFineWood,6,12,30\r\nFeathers,4,10,30\r\nSurtlingCore,1,2,30\r\nShipRopeDO,1,2,26\r\nBarrelRings,1,2,22\r\n\r\nShipRepairKitSmallDO,1,1,8\r\n";

        /// <summary>
        /// Returns false before Init has bound the entry; after that it reads the entry's current
        /// value on every call.
        /// </summary>
        internal static bool IsEnabled()
        {
            return _enabled != null && _enabled.Value;
        }

        internal static bool DebugLogsEnabled()
        {
            return DebugLogs;
        }

        /// <summary>
        /// A null or empty name returns false before the lookup, because Dictionary throws on a
        /// null key. Otherwise the lookup ignores case.
        /// </summary>
        internal static bool TryGet(string prefabName, out WaterSpawnConfig cfg)
        {
            cfg = null;
            if (string.IsNullOrEmpty(prefabName)) return false;
            return WaterConfigs.TryGetValue(prefabName, out cfg);
        }

        /// <summary>
        /// Stores both objects first because CreateGlobalConfig and CreateShipwreckConfigs bind and
        /// register through them. Until this runs, IsEnabled returns false and TryGet finds
        /// nothing.
        /// </summary>
        internal static void Init(ConfigFile config, ConfigSync configSync)
        {
            _config = config;
            _configSync = configSync;

            CreateGlobalConfig();
            CreateShipwreckConfigs();
        }

        private static void CreateGlobalConfig()
        {
            // The switch has its own section, and its Order tag of 100 is larger than any
            // per-prefab entry's. Registering it with ServerSync next synchronises it the same way
            // as the per-prefab settings.
            _enabled = Bind(
                "Shipwreck - Global",
                "Enabled",
                true,
                "Enable or disable the drifting shipwrecks and crates spawner.",
                100
            );
            _configSync.AddConfigEntry(_enabled);
        }

        private static void CreateShipwreckConfigs()
        {
            // Each call creates one config section. The literals here are only defaults: values
            // already saved in the config file take precedence when BepInEx binds them.
            CreateWaterContainer(
                prefabName: "ShipwreckFloatingShipFullDO",
                sectionName: "Shipwreck - Ship Full",
                checkInterval: 780f,
                spawnChance: 0.1f,
                maxInWorld: 1,
                minDistance: 60f,
                maxDistance: 160f,
                minWaterDepth: 6f,
                maxWaterDepth: 100f,
                minDistanceToShore: 100f,
                containerChildPath: "Container",
                containerWidth: 6,
                containerHeight: 3,
                lootMin: 4,
                lootMax: 6,
                defaultLoot: DefaultLoot_ShipwreckShipFull
            );

            // The variant settings are plain fields, not config entries, so they are written into
            // the stored object after creation. They are not saved to the config file and are not
            // synchronised. The lookup succeeds because the call just above stored this key.
            if (WaterConfigs.TryGetValue("ShipwreckFloatingShipFullDO", out var shipFullCfg))
            {
                shipFullCfg.UseContainerVariants = true;
                shipFullCfg.ContainerVariantNames = new[] { "Container_1", "Container_2", "Container_3" };
                shipFullCfg.PersistContainerVariantInZdo = true;
                shipFullCfg.ContainerVariantZdoKey = "wc_container_variant";
            }

            // The forepart and afterpart share every numeric default and differ only in prefab
            // name, section name and loot table.
            CreateWaterContainer(
                prefabName: "ShipwreckFloatingShipFrontDO",
                sectionName: "Shipwreck - Ship Forepart",
                checkInterval: 600f,
                spawnChance: 0.11f,
                maxInWorld: 1,
                minDistance: 60f,
                maxDistance: 150f,
                minWaterDepth: 3f,
                maxWaterDepth: 50f,
                minDistanceToShore: 50f,
                containerChildPath: "Container",
                containerWidth: 3,
                containerHeight: 3,
                lootMin: 3,
                lootMax: 4,
                defaultLoot: DefaultLoot_ShipwreckShipForepart
            );

            CreateWaterContainer(
                prefabName: "ShipwreckFloatingShipBackDO",
                sectionName: "Shipwreck - Ship Afterpart",
                checkInterval: 600f,
                spawnChance: 0.11f,
                maxInWorld: 1,
                minDistance: 60f,
                maxDistance: 150f,
                minWaterDepth: 3f,
                maxWaterDepth: 50f,
                minDistanceToShore: 50f,
                containerChildPath: "Container",
                containerWidth: 3,
                containerHeight: 3,
                lootMin: 3,
                lootMax: 4,
                defaultLoot: DefaultLoot_ShipwreckShipAfterpart
            );

            // Crates pass an empty containerChildPath, which, per the field comment on
            // WaterSpawnConfig, makes the root object the container.
            CreateWaterContainer(
                prefabName: "ShipwreckFloatingCrateLargeDO",
                sectionName: "Shipwreck - Crate Large",
                checkInterval: 600f,
                spawnChance: 0.11f,
                maxInWorld: 2,
                minDistance: 40f,
                maxDistance: 120f,
                minWaterDepth: 2f,
                maxWaterDepth: 50f,
                minDistanceToShore: 20f,
                containerChildPath: "",
                containerWidth: 3,
                containerHeight: 3,
                lootMin: 2,
                lootMax: 4,
                defaultLoot: DefaultLoot_CrateLarge
            );

            // The medium and small crates accept shore distances down to 0.1 and shallower water
            // (0.6 here, 0 for small), so they can spawn much closer to land than the ship pieces.
            CreateWaterContainer(
                prefabName: "ShipwreckFloatingCrateMediumDO",
                sectionName: "Shipwreck - Crate Medium",
                checkInterval: 480f,
                spawnChance: 0.12f,
                maxInWorld: 2,
                minDistance: 40f,
                maxDistance: 120f,
                minWaterDepth: 0.6f,
                maxWaterDepth: 50f,
                minDistanceToShore: 0.1f,
                containerChildPath: "",
                containerWidth: 2,
                containerHeight: 2,
                lootMin: 1,
                lootMax: 3,
                defaultLoot: DefaultLoot_CrateMedium
            );

            // A 1x1 container with exactly one loot drop, since lootMin and lootMax are both 1.
            CreateWaterContainer(
                prefabName: "ShipwreckFloatingCrateSmallDO",
                sectionName: "Shipwreck - Crate Small",
                checkInterval: 420f,
                spawnChance: 0.14f,
                maxInWorld: 3,
                minDistance: 40f,
                maxDistance: 120f,
                minWaterDepth: 0f,
                maxWaterDepth: 50f,
                minDistanceToShore: 0.1f,
                containerChildPath: "",
                containerWidth: 1,
                containerHeight: 1,
                lootMin: 1,
                lootMax: 1,
                defaultLoot: DefaultLoot_CrateSmall
            );
        }

        /// <summary>
        /// Binds thirteen entries under sectionName, registers each with ServerSync, and stores the
        /// result under prefabName. The descending Order tags, from 80 down to 10, fix the order of
        /// the keys inside the section in the configuration manager.
        /// </summary>
        private static void CreateWaterContainer(
            string prefabName,
            string sectionName,
            float checkInterval,
            float spawnChance,
            int maxInWorld,
            float minDistance,
            float maxDistance,
            float minWaterDepth,
            float maxWaterDepth,
            float minDistanceToShore,
            string containerChildPath,
            int containerWidth,
            int containerHeight,
            int lootMin,
            int lootMax,
            string defaultLoot)
        {
            // ContainerChildPath is copied as a plain string, with null turned into "", so it
            // never follows config edits. LootTable is bound directly on _config rather than
            // through Bind because its tag also needs CustomDrawer, not just Order.
            var cfg = new WaterSpawnConfig
            {
                CheckInterval = Bind(
                    sectionName,
                    "Spawn Check Interval",
                    checkInterval,
                    "Seconds between spawn checks.\nApplied after the next spawn check or after game restart.",
                    80
                ),
                SpawnChance = Bind(
                    sectionName,
                    "Spawn Chance",
                    spawnChance,
                    "Chance to spawn on each spawn check.",
                    70
                ),
                MaxInWorld = Bind(
                    sectionName,
                    "Spawn Max In World",
                    maxInWorld,
                    "Maximum number of this shipwreck prefab that can exist in the world at the same time.",
                    60
                ),
                MinDistance = Bind(
                    sectionName,
                    "Spawn Min Distance",
                    minDistance,
                    "Minimum distance from the player where this shipwreck can spawn.",
                    50
                ),
                MaxDistance = Bind(
                    sectionName,
                    "Spawn Max Distance",
                    maxDistance,
                    "Maximum distance from the player where this shipwreck can spawn.",
                    40
                ),
                MinWaterDepth = Bind(
                    sectionName,
                    "Min Water Depth",
                    minWaterDepth,
                    "Minimum required water depth at spawn point.",
                    35
                ),
                MaxWaterDepth = Bind(
                    sectionName,
                    "Max Water Depth",
                    maxWaterDepth,
                    "Maximum allowed water depth at spawn point.",
                    34
                ),
                MinDistanceToShore = Bind(
                    sectionName,
                    "Min Distance To Shore",
                    minDistanceToShore,
                    "Minimum required distance from shore at spawn point.\nSet 0 to disable this restriction.",
                    33
                ),

                ContainerChildPath = containerChildPath ?? "",
                ContainerWidth = Bind(
                    sectionName,
                    "Container Width",
                    containerWidth,
                    "Container inventory width.\nApplied only to newly spawned objects.",
                    22
                ),
                ContainerHeight = Bind(
                    sectionName,
                    "Container Height",
                    containerHeight,
                    "Container inventory height.\nApplied only to newly spawned objects.",
                    21
                ),

                ContainerLootMin = Bind(
                    sectionName,
                    "Container Loot Min",
                    lootMin,
                    "Container default drop count min.\nApplied only to newly spawned objects.",
                    20
                ),
                ContainerLootMax = Bind(
                    sectionName,
                    "Container Loot Max",
                    lootMax,
                    "Container default drop count max.\nApplied only to newly spawned objects.",
                    19
                ),
                LootTable = _config.Bind(
                    sectionName,
                    "Loot Table",
                    defaultLoot,
                    new ConfigDescription(
                        "Format per line:\nItemPrefab,StackMin,StackMax,Weight",
                        null,
                        new ConfigurationManagerAttributes() { Order = 10, CustomDrawer = DrawLootTable }
                    )
                )
            };

            // Only entries registered here are synchronised. ContainerChildPath and the variant
            // fields are not entries and stay local.
            _configSync.AddConfigEntry(cfg.CheckInterval);
            _configSync.AddConfigEntry(cfg.SpawnChance);
            _configSync.AddConfigEntry(cfg.MaxInWorld);
            _configSync.AddConfigEntry(cfg.MinDistance);
            _configSync.AddConfigEntry(cfg.MaxDistance);
            _configSync.AddConfigEntry(cfg.MinWaterDepth);
            _configSync.AddConfigEntry(cfg.MaxWaterDepth);
            _configSync.AddConfigEntry(cfg.MinDistanceToShore);
            _configSync.AddConfigEntry(cfg.ContainerWidth);
            _configSync.AddConfigEntry(cfg.ContainerHeight);
            _configSync.AddConfigEntry(cfg.ContainerLootMin);
            _configSync.AddConfigEntry(cfg.ContainerLootMax);
            _configSync.AddConfigEntry(cfg.LootTable);

            // Assigning through the indexer replaces any earlier config with the same name,
            // compared without case, where Add would throw.
            WaterConfigs[prefabName] = cfg;
            TargetPrefabs.Add(prefabName);
        }

        /// <summary>
        /// Wraps ConfigFile.Bind, attaching a ConfigurationManagerAttributes tag that carries only
        /// the display order.
        /// </summary>
        private static ConfigEntry<T> Bind<T>(
            string section,
            string key,
            T defaultValue,
            string description,
            int order)
        {
            return _config.Bind(
                section,
                key,
                defaultValue,
                new ConfigDescription(
                    description,
                    tags: new ConfigurationManagerAttributes() { Order = order }
                )
            );
        }

        /// <summary>
        /// Holds live ConfigEntry references rather than copied values, so code that reads .Value
        /// always sees the entry's current value.
        /// </summary>
        internal class WaterSpawnConfig
        {
            public ConfigEntry<float> CheckInterval;
            public ConfigEntry<float> SpawnChance;
            public ConfigEntry<int> MaxInWorld;
            public ConfigEntry<float> MinDistance;
            public ConfigEntry<float> MaxDistance;
            public ConfigEntry<float> MinWaterDepth;
            public ConfigEntry<float> MaxWaterDepth;
            public ConfigEntry<float> MinDistanceToShore;

            public string ContainerChildPath; // "" means root object itself is container
            /// <summary>
            /// Set only for the full ship, in CreateShipwreckConfigs; every other prefab keeps
            /// false and null.
            /// </summary>
            public bool UseContainerVariants;
            public string[] ContainerVariantNames;
            public bool PersistContainerVariantInZdo;
            public string ContainerVariantZdoKey;

            /// <summary>
            /// Because this is a const, it is read through the type and cannot differ between
            /// prefabs or be changed from the config.
            /// </summary>
            public const bool AutoDestroyWhenEmpty = true;
            public ConfigEntry<int> ContainerWidth;
            public ConfigEntry<int> ContainerHeight;
            public ConfigEntry<int> ContainerLootMin;
            public ConfigEntry<int> ContainerLootMax;
            public ConfigEntry<string> LootTable;
        }
        /// <summary>
        /// Custom drawer that the configuration manager calls for the Loot Table entry on every GUI
        /// draw. It parses the stored text into lines, shows one editable row of four fields per
        /// line, and writes the rejoined text back on each call. The stored value therefore takes
        /// this normalised form on the first draw.
        /// </summary>
        private static void DrawLootTable(ConfigEntryBase entry)
        {
            // Splitting on \n and trimming removes the \r left by the \r\n defaults. Blank lines
            // and lines beginning with # or // are dropped here, so they are missing from the
            // value written back at the end.
            var lines = ((entry.BoxedValue as string) ?? "")
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => l.Trim())
                .Where(l => !string.IsNullOrWhiteSpace(l))
                .Where(l => !l.StartsWith("#"))
                .Where(l => !l.StartsWith("//"))
                .ToList();

            GUILayout.BeginVertical();

            // The header widths 200, 36, 36 and 44 match the row fields below, and Space(22)
            // matches the width of the X button.
            GUILayout.BeginHorizontal();
            GUILayout.Label("Prefab", GUILayout.Width(200));
            GUILayout.Label("Min", GUILayout.Width(36));
            GUILayout.Label("Max", GUILayout.Width(36));
            GUILayout.Label("Weight", GUILayout.Width(44));
            GUILayout.Space(22);
            GUILayout.EndHorizontal();

            for (int i = 0; i < lines.Count; i++)
            {
                var parts = lines[i].Split(',');
                // A line with fewer than four fields gets no row, but it stays in the list and is
                // written back unchanged. Any field after the fourth is lost when the row is
                // rejoined.
                if (parts.Length >= 4)
                {
                    GUILayout.BeginHorizontal();

                    parts[0] = GUILayout.TextField(parts[0], GUILayout.Width(200));
                    parts[1] = GUILayout.TextField(parts[1], GUILayout.Width(36));
                    parts[2] = GUILayout.TextField(parts[2], GUILayout.Width(36));
                    parts[3] = GUILayout.TextField(parts[3], GUILayout.Width(44));

                    // After removing the line, stepping i back by one means the following line,
                    // which has moved to index i, is still visited. EndHorizontal below still runs
                    // and closes this row.
                    if (GUILayout.Button("X", GUILayout.Width(22)))
                    {
                        lines.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        // Rejoins the trimmed first four fields; for example, "Coins ,
                        // 20,200,24,x" becomes "Coins,20,200,24".
                        lines[i] = string.Join(",",
                            parts[0].Trim(),
                            parts[1].Trim(),
                            parts[2].Trim(),
                            parts[3].Trim());
                    }

                    GUILayout.EndHorizontal();
                }
            }

            if (GUILayout.Button("+ Add Entry", GUILayout.Width(120)))
            {
                // A new row starts as a placeholder line with stack 1 to 1 and weight 1, which the
                // user then edits in place.
                lines.Add("ItemPrefab,1,1,1");
            }

            // Written on every draw and joined with \n only, so the saved text drops the \r
            // characters and the blank group separators found in the default tables.
            entry.BoxedValue = string.Join("\n", lines);
            GUILayout.EndVertical();
        }
    }
}
