/*
 * Boots the plugin under BepInEx. Awake binds toggles that ServerSync can push from a server and
 * wires each one into a ship-upgrade subsystem, both at startup and on change. It then registers
 * everything in the "historical_heritage" bundle: sprites go into one case-insensitive dictionary
 * shared by reference with two other classes, ship materials go into ShipUpgradeTable, and bare
 * prefabs, build pieces and items get recipes, trades and drops that link to one another only by
 * prefab name strings. Finally it adds an optional belt slot, applies every Harmony patch and
 * watches the config file so edits are reloaded and reapplied.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using JetBrains.Annotations;
using ServerSync;
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;
using ItemManager;
using BepInEx.Logging;
using System.Reflection;
using System.Reflection.Emit;
using ShipUpgrades;

namespace Historical_Heritage
{
    /// <summary>
    /// A soft dependency lets the plugin load with or without the extended-inventory plugin named
    /// here. When that plugin is present, BepInEx loads it first, so the API.IsLoaded check near
    /// the end of Awake can see it.
    /// </summary>
    [BepInDependency("Azumatt.AzuExtendedPlayerInventory", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInPlugin(ModGUID, ModName, ModVersion)]
    public class Historical_HeritagePlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Serves as the log source name, the ConfigSync display name, the key given to
        /// ConfigVersionManager and the second half of the GUID.
        /// </summary>
        internal const string ModName = "Historical_Heritage";
        /// <summary>
        /// Used as both CurrentVersion and MinimumRequiredVersion for ServerSync, so changing it
        /// raises the version every connecting peer must run.
        /// </summary>
        internal const string ModVersion = "2.1.5";
        internal const string Author = "Solrirex";

        /// <summary>
        /// Identifies the plugin to BepInEx, names the Harmony instance and the ConfigSync channel,
        /// and is the base of the config file name. Changing it makes BepInEx read and write a
        /// different .cfg, which leaves the settings in the old file unread.
        /// </summary>
        private const string ModGUID = Author + "." + ModName;
        /// <summary>
        /// The GUID plus ".cfg". The watcher filters on exactly this name, so it reacts to no other
        /// file in the folder.
        /// </summary>
        private static string ConfigFileName = ModGUID + ".cfg";
        /// <summary>
        /// Read only by ReadConfigValues, to skip watcher events that arrive while the file does
        /// not exist. It is joined with the platform's separator so it matches the path BepInEx
        /// writes to.
        /// </summary>
        private static string ConfigFileFullPath = Paths.ConfigPath + Path.DirectorySeparatorChar + ConfigFileName;
        internal static string ConnectionError = "";
        /// <summary>
        /// All patches go through this instance and are applied only at the end of Awake. Using the
        /// GUID as the Harmony id keeps these patches apart from those of other plugins.
        /// </summary>
        private readonly Harmony _harmony = new(ModGUID);
        // Held here so that the runtime does not collect the watcher, which would end its events.
        private FileSystemWatcher _configWatcher = null!;

        /// <summary>
        /// Public and static so that other classes in this plugin log under the same source name.
        /// </summary>
        public static readonly ManualLogSource Historical_HeritageLogger =
            BepInEx.Logging.Logger.CreateLogSource(ModName);

        /// <summary>
        /// Keys are sprite asset names compared without case, so a lookup of "pin" finds a sprite
        /// named "Pin". Awake fills it once from the bundle. WaterContainerSpawner and
        /// NavigationMarkPatch are handed this same instance, not a copy.
        /// </summary>
        public static readonly Dictionary<string, Sprite> PinSprites =
            new Dictionary<string, Sprite>(StringComparer.OrdinalIgnoreCase);


        /// <summary>
        /// The single ServerSync instance that every entry made through config() is added to.
        /// Because the minimum version equals the current version, a peer on any older version
        /// fails ServerSync's version check.
        /// </summary>
        private static readonly ConfigSync ConfigSync = new(ModGUID)
        {
            DisplayName = ModName, CurrentVersion = ModVersion,
            MinimumRequiredVersion = ModVersion
        };

        /// <summary>
        /// Startup snapshot of the generated-configs toggle. Awake reads the entry once and no
        /// change handler updates this field, so edits take effect only on the next launch.
        /// </summary>
        internal static bool EnableGeneratedConfigs = false;
        /// <summary>
        /// Bound with Config.Bind directly rather than through the config() helper, so it never
        /// reaches ConfigSync and each machine keeps its own value.
        /// </summary>
        private ConfigEntry<Toggle> _enableGeneratedConfigs = null!;

        /// <summary>
        /// Two-state setting used in place of bool for every toggle here. Each consumer compares
        /// against Toggle.On, so any stored value other than On counts as off.
        /// </summary>
        public enum Toggle
        {
            /// <summary>
            /// The explicit values make a cast to int give 1 for On and 0 for Off.
            /// </summary>
            On = 1,
            Off = 0
        }

        /// <summary>
        /// Passed to AddLockingConfigEntry, so its value decides whether synced entries can be
        /// edited only by server admins.
        /// </summary>
        private static ConfigEntry<Toggle> _serverConfigLocked = null!;
        private static ConfigEntry<Toggle> _recipeIsActiveConfig = null!;
        /// <summary>
        /// Read through a delegate each time the cannon code asks for it rather than copied once,
        /// so a change takes effect without a SettingChanged handler.
        /// </summary>
        private static ConfigEntry<Toggle> _cannonUseOwner = null!;
        /// <summary>
        /// Drives ShipUpgradeRemoveButton.RemoveFeatureEnabled and the active state of every remove
        /// button. It is read at startup, in its SettingChanged handler, after a file reload and
        /// inside RefreshRemoveButtonsInScene.
        /// </summary>
        private static ConfigEntry<Toggle> _enableUpgradeRemoval = null!;
        /// <summary>
        /// Forwarded to RandomSpeakShip.SetParrotEnabled at startup, on SettingChanged and again
        /// after each file reload.
        /// </summary>
        private static ConfigEntry<Toggle> _enableShipParrot = null!;
        /// <summary>
        /// Forwarded to RandomSpeakShip.SetAnnouncerEnabled at the same three points as the parrot
        /// entry. The two entries are independent, so either voice can be silenced alone.
        /// </summary>
        private static ConfigEntry<Toggle> _enableShipAnnouncer = null!;

        /// <summary>
        /// Loads one material by its asset name and registers it with ShipUpgradeTable under that
        /// same name, so anything that looks the material up in the table must use the exact asset
        /// name. A missing asset is logged as an error and skipped instead of throwing, so the
        /// materials loaded after it still register.
        /// </summary>
        static void LoadAndRegisterMaterial(AssetBundle bundle, string matName)
        {
            var mat = bundle.LoadAsset<Material>(matName);
            // Unity's overloaded == also treats a destroyed object as null, so both a missing
            // asset and a dead one take the error path.
            if (mat == null)
            {
                Debug.LogError($"[ShipUpgrades] Failed to load material: {matName}");
                return;
            }

            // Reached only with a loaded material, so this method never passes null to the table.
            ShipUpgradeTable.RegisterMaterial(matName, mat);
        }

        /// <summary>
        /// Runs once when BepInEx loads the plugin. Order matters in several places. The removal
        /// entry is bound before the scene refresh, and ConfigurationEnabled is set before the
        /// first BuildPiece. The bundle is registered before any piece or item names it, and
        /// Harmony patches and the file watcher start only after every registration.
        /// </summary>
        public void Awake()
        {
            DeleteFolder.Run();
            YourModNamespace.ShaderLogFilter.Install();
            LocalizationManager.Localizer.Load();
            
            // Created through config(), so it is synced and its description gains the " [Synced
            // with Server]" suffix. The default of On means synced settings start locked.
            _serverConfigLocked = config("General", "Lock Configuration", Toggle.On,
                "If on, the configuration is locked and can be changed by server admins only.");
            // Marks this entry as the lock switch. The returned object is not needed later, so it
            // is discarded.
            _ = ConfigSync.AddLockingConfigEntry(_serverConfigLocked);

            _enableGeneratedConfigs = Config.Bind("General", "Enable Generated Configs", Toggle.Off,
                "Enables generated configuration entries for items and build pieces. Disabled by default to reduce game startup time and simplify updates. Enable if you want to customize item or build piece settings. Requires game restart.");

            // The default is Off, so unless a user turns it on, the BuildPiece assignment further
            // down disables generated piece configs.
            EnableGeneratedConfigs = _enableGeneratedConfigs.Value == Toggle.On;

            // Synced like the other ship toggles, so on a client connected to a server that runs
            // this plugin, the server's value is the one applied.
            _enableUpgradeRemoval = config("Ship - Upgrades", "Enable Upgrade Removal", Toggle.On,
                                       "If on, the remove button is available and upgrades can be refunded.", true);
            // Startup copy of the toggle into the button class's static flag. The scene refresh
            // that follows then shows or hides existing buttons to match.
            ShipUpgradeRemoveButton.RemoveFeatureEnabled = _enableUpgradeRemoval.Value == Toggle.On;
            // This must come after the entry above is bound, because RefreshRemoveButtonsInScene
            // dereferences _enableUpgradeRemoval outside its try.
            RefreshRemoveButtonsInScene();

            // Fires whenever the value changes, whether through a config UI, a server push or a
            // reload. It keeps the static flag and the buttons already in the scene in step with
            // the new value. The two discarded parameters are the sender and the event args.
            _enableUpgradeRemoval.SettingChanged += (_, __) =>
            {
                ShipUpgradeRemoveButton.RemoveFeatureEnabled = _enableUpgradeRemoval.Value == Toggle.On;
                RefreshRemoveButtonsInScene();
            };
            
            // The explicit true makes the entry synced, which is also the helper's default.
            _enableShipParrot = config(
                "Ship - Upgrades",
                "Enable Ship Parrot",
                Toggle.On,
                "If on, the ship’s Parrot near the Upgrade Table provides background comments and guidance.",
                true );
            
            // Applies the stored value once at startup; the handler below covers every later
            // change.
            RandomSpeakShip.SetParrotEnabled(_enableShipParrot.Value == Toggle.On);
            
            _enableShipParrot.SettingChanged += (_, __) =>
            {
                RandomSpeakShip.SetParrotEnabled(_enableShipParrot.Value == Toggle.On);
            };
            
            // Bound and wired exactly like the parrot entry: applied once now and again on each
            // change.
            _enableShipAnnouncer = config(
                "Ship - Upgrades",
                "Enable Ship Announcer",
                Toggle.On,
                "If on, the ship's Announcer reports installed upgrades and sail color changes.",
                true );
            
            RandomSpeakShip.SetAnnouncerEnabled(_enableShipAnnouncer.Value == Toggle.On);
            
            _enableShipAnnouncer.SettingChanged += (_, __) =>
            {
                RandomSpeakShip.SetAnnouncerEnabled(_enableShipAnnouncer.Value == Toggle.On);
            };
            
            // ---- Cannon projectile owner configuration (single toggle) ----
            _cannonUseOwner = config(
                "Ship - Upgrades",
                "Enable Cannon Owner",
                Toggle.Off,
                "If on, cannon projectiles will use the interacting player as owner. " +
                "Useful for PvP, aggro and proper attacker attribution.");

            // Passes the cannon code a delegate instead of a bool. Each call evaluates the entry's
            // current Value, so a server push or a file reload applies at the next shot with no
            // extra handler. This entry defaults to Off.
            CannonFire.CannonFireConfig.SetUseOwnerHook(() => _cannonUseOwner.Value == Toggle.On);
            // The water container settings bind into this plugin's own ConfigFile and ConfigSync,
            // so they live in the same .cfg file and go through the same ServerSync instance.
            WaterContainerConfig.Init(base.Config, ConfigSync);
            Historical_HeritageLogger.LogInfo("[WaterContainers] Config bound (WaterContainerConfig.Init done).");

            // Registers the bundle "historical_heritage" with "assets" as its folder argument.
            // Every BuildPiece and Item below passes the same bundle name. The returned handle
            // serves the sprite, material and bare-prefab loads that follow.
            AssetBundle bundle = ItemManager.PrefabManager.RegisterAssetBundle("historical_heritage", "assets");
            // Takes every sprite in the bundle, not only the pin icons.
            foreach (var sprite in bundle.LoadAllAssets<Sprite>())
            {
                // Uses indexer assignment rather than Add, so two sprites whose names differ only
                // in case keep the later one instead of throwing on a duplicate key.
                PinSprites[sprite.name] = sprite;
            }

            // A count of zero here means both consumers assigned below receive an empty table.
            Historical_HeritageLogger.LogInfo($"Loaded pin sprites: {PinSprites.Count}");
            // Assigns the same dictionary reference, so a sprite added later is visible to both
            // consumers without reassigning.
            WaterContainerSpawner.PinSprites = PinSprites;
            NavigationMarkPatch.PinSprites = PinSprites;


            // Set before any BuildPiece below is created, using the value read once above.
            PieceManager.BuildPiece.ConfigurationEnabled = EnableGeneratedConfigs;


            // Gives ConfigVersionManager the plugin's name, version and ConfigFile plus a
            // callback. That callback only writes a log line.
            ConfigVersionManager.Initialize(
                ModName,
                ModVersion,
                base.Config,
                ApplyAllConfigValuesAfterReset
            );

            // Runs after the config and bundle setup and before the Harmony patches applied at the
            // end of Awake.
            CustomSlotSystem.Initialize();
// Registered before any item exists: one armour material and five sail colour materials. Each
// string is both the asset name loaded from the bundle and the key ShipUpgradeTable stores the
// material under. A typo only logs an error, and that material is then absent from the table.
LoadAndRegisterMaterial(bundle, "ShipGalleonArmorAshlandsDO");
LoadAndRegisterMaterial(bundle, "ShipGalleonSailBlackDO");
LoadAndRegisterMaterial(bundle, "ShipGalleonSailRedDO");
LoadAndRegisterMaterial(bundle, "ShipGalleonSailBlueDO");
LoadAndRegisterMaterial(bundle, "ShipGalleonSailPurpleDO");
LoadAndRegisterMaterial(bundle, "ShipGalleonSailOrangeDO");




//////////////////////////
// Registering Items
//////////////////////////


ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_bashrad_sword_swing_DO");
// Bare prefabs. Each string is the prefab's asset name inside the bundle and must match it
// exactly. They receive no recipe, piece or trade data here, only registration, and all are
// registered before any item that carries a recipe.
ItemManager.PrefabManager.RegisterPrefab(bundle, "projectile_plague_bomb_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "aoe_plague_bomb_heal_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "aoe_plague_bomb_poison_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "vfx_plague_bomb_heal_swirl_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_plague_bomb_throw_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_plague_glass_break_DO");
// The dynamite projectile and its area-effect prefab, registered like the plague bomb set above.
ItemManager.PrefabManager.RegisterPrefab(bundle, "projectile_miner_dynamite_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "aoe_miner_dynamite_DO");

//////////

ItemManager.PrefabManager.RegisterPrefab(bundle, "vfx_place_digg_DO");
// Effect and sound prefabs for building, carts, cranes and ship events, registered the same bare
// way.
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_piece_crane_operate_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "vfx_cart_place_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "vfx_cart_destroy_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "fx_ship_hit_DO");
// Three hidden container sizes and a cargo crate, registered as plain prefabs with no build recipe
// of their own.
ItemManager.PrefabManager.RegisterPrefab(bundle, "ShipContainerHiddenSmallDO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "ShipContainerHiddenMediumDO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "ShipContainerHiddenLargeDO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "CargoCrateDO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "vfx_ship_galleon_destroy_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "vfx_waterImpact_galleon_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "fx_ship_galleon_upgrade_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_ship_galleon_remove_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_ship_galleon_bell_DO");
//////////

ItemManager.PrefabManager.RegisterPrefab(bundle, "projectile_cannonball_stone_DO");
// Projectiles for the iron, black-metal, Grausten and bomb cannonballs; the stone one is
// registered just above. Their names follow the cannonball items crafted at the naval workshop
// further down.
ItemManager.PrefabManager.RegisterPrefab(bundle, "projectile_cannonball_iron_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "projectile_cannonball_blackmetal_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "projectile_cannonball_grausten_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "projectile_cannonball_bomb_DO");
// Area-effect prefab registered next to the bomb projectile.
ItemManager.PrefabManager.RegisterPrefab(bundle, "aoe_cannonball_bomb_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "fx_cannonball_basic_shot_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "fx_cannonball_basic_hit_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "fx_cannonball_basic_hit_water_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_cannonball_basic_reload_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "aoe_ship_galleon_barrel_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_ship_galleon_anvil_repair_DO");
//////////

ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_ship_winch_open_DO");
// Winch, colour-change, mark, parrot speech and chest sounds, plus the boarding, repair and
// spyglass effects.
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_ship_winch_close_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_ship_galleon_color_change_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_ship_galleon_mark_on_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_ship_galleon_mark_off_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_parrot_speak_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_chest_galleon_open_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_chest_galleon_close_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "fx_boarding_deploy_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "fx_boarding_retrieve_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "fx_boarding_sign_start_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "fx_ship_galleon_kit_repair_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_ship_galleon_spyglass_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "vfx_shipwreck_full_destroy_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "vfx_shipwreck_front_destroy_DO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "vfx_shipwreck_back_destroy_DO");


// Floating wrecks in three sections and floating crates in three sizes, registered after their
// destroy effects.
ItemManager.PrefabManager.RegisterPrefab(bundle, "ShipwreckFloatingShipFullDO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "ShipwreckFloatingShipFrontDO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "ShipwreckFloatingShipBackDO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "ShipwreckFloatingCrateLargeDO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "ShipwreckFloatingCrateMediumDO");
ItemManager.PrefabManager.RegisterPrefab(bundle, "ShipwreckFloatingCrateSmallDO");

//////////////////////////
// Start of Build Objects
//////////////////////////
            PieceManager.BuildPiece ForgeOfAges = new PieceManager.BuildPiece("historical_heritage", "ForgeOfAgesDO");
            // The base forge costs 10 bronze, 30 stone, 40 bronze nails and 15 coal, each with the
            // third argument true. Every ForgeOfAgesDO recipe below names this piece's prefab as
            // its crafting station.
            ForgeOfAges.RequiredItems.Add("Bronze", 10, true);
            ForgeOfAges.RequiredItems.Add("Stone", 30, true);
            ForgeOfAges.RequiredItems.Add("BronzeNails", 40, true);
            ForgeOfAges.RequiredItems.Add("Coal", 15, true);
            ForgeOfAges.Category.Set("Distant Origins");
            // Building the forge needs the game's forge in range. It is the only ForgeOfAges piece
            // given a crafting station.
            ForgeOfAges.Crafting.Set(PieceManager.CraftingTable.Forge);
            // The same shader-swap registration follows every piece and item in this method. A new
            // prefab added without it would not be in MaterialReplacer's list.
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ForgeOfAges.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            
            
            // No ForgeOfAgesExt piece sets a crafting station, unlike the base forge. All of them
            // use the "Distant Origins" category, so they share the forge's build tab.
            PieceManager.BuildPiece ForgeOfAgesExt1 = new PieceManager.BuildPiece("historical_heritage", "ForgeOfAgesExt1DO");
            ForgeOfAgesExt1.RequiredItems.Add("Wood", 15, true);
            ForgeOfAgesExt1.RequiredItems.Add("Bronze", 3, true);
            // The book comes only from its trader entry below, so this extension cannot be built
            // until the book is bought.
            ForgeOfAgesExt1.RequiredItems.Add("BookSmithingDO", 1, true);
            ForgeOfAgesExt1.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ForgeOfAgesExt1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            
            // Round logs, iron and iron nails only; no forge-made input.
            PieceManager.BuildPiece ForgeOfAgesExt2 = new PieceManager.BuildPiece("historical_heritage", "ForgeOfAgesExt2DO");
            ForgeOfAgesExt2.RequiredItems.Add("RoundLog", 15, true);
            ForgeOfAgesExt2.RequiredItems.Add("Iron", 8, true);
            ForgeOfAgesExt2.RequiredItems.Add("IronNails", 20, true);
            ForgeOfAgesExt2.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ForgeOfAgesExt2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            
            // Needs WoodResinDO and FittingsSilverDO, both crafted at ForgeOfAgesDO below, so the
            // base forge must stand first. Ten silver fittings cost 2 silver at 5 per bar, so with
            // the 8 listed this step uses 10 silver. Ten WoodResinDO is one forge craft of 10 wood
            // and 10 resin.
            PieceManager.BuildPiece ForgeOfAgesExt3 = new PieceManager.BuildPiece("historical_heritage", "ForgeOfAgesExt3DO");
            ForgeOfAgesExt3.RequiredItems.Add("WoodResinDO", 10, true);
            ForgeOfAgesExt3.RequiredItems.Add("Silver", 8, true);
            ForgeOfAgesExt3.RequiredItems.Add("FittingsSilverDO", 10, true);
            ForgeOfAgesExt3.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ForgeOfAgesExt3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);


            // Needs WoodTarDO and FittingsIronDO from the forge. Eight tar-wood cost 8 fine wood
            // and 8 tar, and 10 iron fittings cost 2 iron, on top of the 16 black metal.
            PieceManager.BuildPiece ForgeOfAgesExt4 = new PieceManager.BuildPiece("historical_heritage", "ForgeOfAgesExt4DO");
            ForgeOfAgesExt4.RequiredItems.Add("WoodTarDO", 8, true);
            ForgeOfAgesExt4.RequiredItems.Add("BlackMetal", 16, true);
            ForgeOfAgesExt4.RequiredItems.Add("FittingsIronDO", 10, true);
            ForgeOfAgesExt4.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ForgeOfAgesExt4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);


            // Yggdrasil wood, linen thread and iron; no forge-made input.
            PieceManager.BuildPiece ForgeOfAgesExt5 = new PieceManager.BuildPiece("historical_heritage", "ForgeOfAgesExt5DO");
            ForgeOfAgesExt5.RequiredItems.Add("YggdrasilWood", 20, true);
            ForgeOfAgesExt5.RequiredItems.Add("LinenThread", 14, true);
            ForgeOfAgesExt5.RequiredItems.Add("Iron", 4, true);
            ForgeOfAgesExt5.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ForgeOfAgesExt5.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);


            // No forge-made input. At 60 Grausten it has the largest stone count of the set,
            // beside flametal, sulfur stone and surtling cores.
            PieceManager.BuildPiece ForgeOfAgesExt6 = new PieceManager.BuildPiece("historical_heritage", "ForgeOfAgesExt6DO");
            ForgeOfAgesExt6.RequiredItems.Add("FlametalNew", 8, true);
            ForgeOfAgesExt6.RequiredItems.Add("Grausten", 60, true);
            ForgeOfAgesExt6.RequiredItems.Add("SulfurStone", 10, true);
            ForgeOfAgesExt6.RequiredItems.Add("SurtlingCore", 10, true);
            ForgeOfAgesExt6.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ForgeOfAgesExt6.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece CraneCargo = new PieceManager.BuildPiece("historical_heritage", "CraneCargoDO");
            // The crane's 40 WoodResinDO means four forge crafts (40 wood and 40 resin). Its 5
            // ShipRopeDO cost 200 coins at the trader's 40 each, or come from serpent drops. It is
            // placed in the "Distant Origins Utility" tab and built in range of a workbench.
            CraneCargo.RequiredItems.Add("WoodResinDO", 40, true);
            CraneCargo.RequiredItems.Add("Iron", 8, true);
            CraneCargo.RequiredItems.Add("IronNails", 40, true);
            CraneCargo.RequiredItems.Add("ShipRopeDO", 5, true);
            CraneCargo.Category.Set("Distant Origins Utility");
            CraneCargo.Crafting.Set(PieceManager.CraftingTable.Workbench);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CraneCargo.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece CartCargo = new PieceManager.BuildPiece("historical_heritage", "CartCargoDO");
            // Fifteen WoodResinDO is more than one batch of 10, so two forge crafts (20 wood and
            // 20 resin) are needed, leaving 5 over.
            CartCargo.RequiredItems.Add("WoodResinDO", 15, true);
            CartCargo.RequiredItems.Add("Iron", 2, true);
            CartCargo.RequiredItems.Add("IronNails", 20, true);
            CartCargo.Category.Set("Distant Origins Utility");
            CartCargo.Crafting.Set(PieceManager.CraftingTable.Workbench);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CartCargo.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece Hookah = new PieceManager.BuildPiece("historical_heritage", "HookahDO");
            // Decor pieces from here through the wall carpets use the "Distant Origins Decor" tab,
            // set no crafting station and need no forge-made input.
            Hookah.RequiredItems.Add("Bronze", 1, true);
            Hookah.RequiredItems.Add("FineWood", 2, true);
            Hookah.RequiredItems.Add("Crystal", 2, true);
            Hookah.RequiredItems.Add("Coal", 3, true);
            Hookah.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(Hookah.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece PersianBedFrame = new PieceManager.BuildPiece("historical_heritage", "BedPersianDO");
            // The bed takes the largest decor stack at 40 fine wood, plus thread, lox pelts and
            // red jute.
            PersianBedFrame.RequiredItems.Add("FineWood", 40, true);
            PersianBedFrame.RequiredItems.Add("LinenThread", 3, true);
            PersianBedFrame.RequiredItems.Add("LoxPelt", 6, true);
            PersianBedFrame.RequiredItems.Add("JuteRed", 6, true);
            PersianBedFrame.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PersianBedFrame.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece ThroneToilet = new PieceManager.BuildPiece("historical_heritage", "ThroneToiletDO");
            // Mixes plain wood with one iron bar and 20 bronze nails.
            ThroneToilet.RequiredItems.Add("Wood", 12, true);
            ThroneToilet.RequiredItems.Add("Iron", 1, true);
            ThroneToilet.RequiredItems.Add("BronzeNails", 20, true);
            ThroneToilet.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ThroneToilet.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece TaikoDrum = new PieceManager.BuildPiece("historical_heritage", "DrumTaikoDO");
            // Fine wood, one bronze bar and two deer hides.
            TaikoDrum.RequiredItems.Add("FineWood", 10, true);
            TaikoDrum.RequiredItems.Add("Bronze", 1, true);
            TaikoDrum.RequiredItems.Add("DeerHide", 2, true);
            TaikoDrum.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(TaikoDrum.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece ScreenFolding = new PieceManager.BuildPiece("historical_heritage", "ScreenFoldingDO");
            // The cheapest two-input decor piece: 6 fine wood and 2 deer hides.
            ScreenFolding.RequiredItems.Add("FineWood", 6, true);
            ScreenFolding.RequiredItems.Add("DeerHide", 2, true);
            ScreenFolding.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ScreenFolding.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece CarpetRedFloorObj1 = new PieceManager.BuildPiece("historical_heritage", "CarpetPersianFloorV1DO");
            // There are eight carpet variants, four for the floor and four for the wall. They
            // share one recipe of 4 red jute each; only the prefab name differs.
            CarpetRedFloorObj1.RequiredItems.Add("JuteRed", 4, true);
            CarpetRedFloorObj1.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CarpetRedFloorObj1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece CarpetRedFloorObj2 = new PieceManager.BuildPiece("historical_heritage", "CarpetPersianFloorV2DO");
            CarpetRedFloorObj2.RequiredItems.Add("JuteRed", 4, true);
            CarpetRedFloorObj2.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CarpetRedFloorObj2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece CarpetRedFloorObj3 = new PieceManager.BuildPiece("historical_heritage", "CarpetPersianFloorV3DO");
            CarpetRedFloorObj3.RequiredItems.Add("JuteRed", 4, true);
            CarpetRedFloorObj3.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CarpetRedFloorObj3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece CarpetRedFloorObj4 = new PieceManager.BuildPiece("historical_heritage", "CarpetPersianFloorV4DO");
            CarpetRedFloorObj4.RequiredItems.Add("JuteRed", 4, true);
            CarpetRedFloorObj4.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CarpetRedFloorObj4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////
            PieceManager.BuildPiece CarpetRedWallObj1 = new PieceManager.BuildPiece("historical_heritage", "CarpetPersianWallV1DO");
            // First of the wall carpets, with the same cost and tab as the floor set above.
            CarpetRedWallObj1.RequiredItems.Add("JuteRed", 4, true);
            CarpetRedWallObj1.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CarpetRedWallObj1.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece CarpetRedWallObj2 = new PieceManager.BuildPiece("historical_heritage", "CarpetPersianWallV2DO");
            CarpetRedWallObj2.RequiredItems.Add("JuteRed", 4, true);
            CarpetRedWallObj2.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CarpetRedWallObj2.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece CarpetRedWallObj3 = new PieceManager.BuildPiece("historical_heritage", "CarpetPersianWallV3DO");
            CarpetRedWallObj3.RequiredItems.Add("JuteRed", 4, true);
            CarpetRedWallObj3.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CarpetRedWallObj3.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece CarpetRedWallObj4 = new PieceManager.BuildPiece("historical_heritage", "CarpetPersianWallV4DO");
            CarpetRedWallObj4.RequiredItems.Add("JuteRed", 4, true);
            CarpetRedWallObj4.Category.Set("Distant Origins Decor");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CarpetRedWallObj4.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
//////////////////////////
// End of Build Objects
//////////////////////////

//////////////////////////
// Start of Ship Objects
//////////////////////////
            PieceManager.BuildPiece NavalWorkshop = new PieceManager.BuildPiece("historical_heritage", "NavalWorkshopDO");
            // The naval workshop sits in the main "Distant Origins" tab and sets no crafting
            // station. Its prefab name, "NavalWorkshopDO", is the station that every upgrade,
            // cannonball and boarding-tool recipe below asks for.
            NavalWorkshop.RequiredItems.Add("Iron", 10, true);
            NavalWorkshop.RequiredItems.Add("ElderBark", 20, true);
            NavalWorkshop.RequiredItems.Add("IronNails", 40, true);
            // The wheel comes only from the gd_king drop below, so the workshop, and with it
            // every NavalWorkshopDO recipe below, is gated behind that drop.
            NavalWorkshop.RequiredItems.Add("ShipWheelDO", 1, true);
            NavalWorkshop.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(NavalWorkshop.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            PieceManager.BuildPiece ShipGalleon = new PieceManager.BuildPiece("historical_heritage", "ShipGalleonDO");
            // The galleon needs 200 iron nails, 100 WoodResinDO (ten forge crafts, so 100 wood and
            // 100 resin), 12 ShipRopeDO (480 coins if bought) and the parrot.
            ShipGalleon.RequiredItems.Add("IronNails", 200, true);
            ShipGalleon.RequiredItems.Add("WoodResinDO", 100, true);
            ShipGalleon.RequiredItems.Add("ShipRopeDO", 12, true);
            // The parrot is consumed, so each galleon costs one more 250-coin purchase.
            ShipGalleon.RequiredItems.Add("ShipParrotDO", 1, true);
            // Shown in the Utility tab rather than the main one, with no crafting station set.
            ShipGalleon.Category.Set("Distant Origins Utility");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShipGalleon.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);


            // The parrot has no recipe. It is obtained only by trade, which opens once the world
            // holds the defeated_eikthyr global key.
            Item ShipParrot = new Item("historical_heritage", "ShipParrotDO");
            ShipParrot.Trade.RequiredGlobalKey = "defeated_eikthyr";
            ShipParrot.Trade.Trader = Trader.Haldor;
            ShipParrot.Trade.Price = 250;
            ShipParrot.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShipParrot.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CraftingShipWheel = new Item("historical_heritage", "ShipWheelDO");
            // A chance of 1f makes the drop certain, and with minimum and maximum both 1, each
            // gd_king kill yields exactly one wheel.
            CraftingShipWheel.DropsFrom.Add("gd_king", 1f, 1, 1);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CraftingShipWheel.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShipRopeDO = new Item("historical_heritage", "ShipRopeDO");
            // Same unlock key as the parrot; 40 coins each.
            ShipRopeDO.Trade.RequiredGlobalKey = "defeated_eikthyr";
            ShipRopeDO.Trade.Trader = Trader.Haldor;
            ShipRopeDO.Trade.Price = 40;
            ShipRopeDO.CraftAmount = 1;
            // A second source: each Serpent has a 0.5 chance to drop between 1 and 4 ropes.
            ShipRopeDO.DropsFrom.Add("Serpent", 0.5f, 1, 4);
            //////////

            Item SmallShipRepairKit = new Item("historical_heritage", "ShipRepairKitSmallDO");
            // The three repair kits are registered with shader swaps only; this method gives them
            // no recipe, trade or drop.
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SmallShipRepairKit.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item MediumShipRepairKit = new Item("historical_heritage", "ShipRepairKitMediumDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(MediumShipRepairKit.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item LargeShipRepairKit = new Item("historical_heritage", "ShipRepairKitLargeDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(LargeShipRepairKit.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipHull = new Item("historical_heritage", "DraughtShipHullDO");
            // The Draught items get no recipe, trade or drop in this method. Each one is consumed
            // once by the matching UpgradeShipGalleon recipe.
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipHull.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipSail = new Item("historical_heritage", "DraughtShipSailDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipSail.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipCannon = new Item("historical_heritage", "DraughtShipCannonDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipCannon.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipNest = new Item("historical_heritage", "DraughtShipNestDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipNest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipLantern = new Item("historical_heritage", "DraughtShipLanternDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipLantern.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipBrazier = new Item("historical_heritage", "DraughtShipBrazierDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipBrazier.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipBell = new Item("historical_heritage", "DraughtShipBellDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipBell.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipBarrel = new Item("historical_heritage", "DraughtShipBarrelDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipBarrel.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipAnvil = new Item("historical_heritage", "DraughtShipAnvilDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipAnvil.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipCartography = new Item("historical_heritage", "DraughtShipCartographyDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipCartography.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipAnchor = new Item("historical_heritage", "DraughtShipAnchorDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipAnchor.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipSeating = new Item("historical_heritage", "DraughtShipSeatingDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipSeating.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipQuarters = new Item("historical_heritage", "DraughtShipQuartersDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipQuarters.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipBoarding = new Item("historical_heritage", "DraughtShipBoardingDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipBoarding.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipMist = new Item("historical_heritage", "DraughtShipMistDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipMist.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DraughtShipRepair = new Item("historical_heritage", "DraughtShipRepairDO");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DraughtShipRepair.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonHull = new Item("historical_heritage", "UpgradeShipGalleonHullDO");
            // Every upgrade recipe needs the naval workshop at station level 1. The name is the
            // workshop's prefab name above, so renaming that prefab breaks these recipes.
            UpgradeShipGalleonHull.Crafting.Add("NavalWorkshopDO", 1);
            // Each upgrade consumes exactly one of its Draught items. The trailing 0 is the
            // quality argument, and that pattern holds for every item requirement below.
            UpgradeShipGalleonHull.RequiredItems.Add("DraughtShipHullDO", 1, 0);
            // The hull also needs 30 ceramic plates, 30 WoodTarDO (30 fine wood and 30 tar at the
            // forge) and 60 iron nails.
            UpgradeShipGalleonHull.RequiredItems.Add("CeramicPlate", 30, 0);
            UpgradeShipGalleonHull.RequiredItems.Add("WoodTarDO", 30, 0);
            UpgradeShipGalleonHull.RequiredItems.Add("IronNails", 60, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonHull.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonSail = new Item("historical_heritage", "UpgradeShipGalleonSailDO");
            // Sail: 40 linen thread, 12 red jute and 6 ropes (240 coins if bought), beside its
            // draught.
            UpgradeShipGalleonSail.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonSail.RequiredItems.Add("DraughtShipSailDO", 1, 0);
            UpgradeShipGalleonSail.RequiredItems.Add("LinenThread", 40, 0);
            UpgradeShipGalleonSail.RequiredItems.Add("JuteRed", 12, 0);
            UpgradeShipGalleonSail.RequiredItems.Add("ShipRopeDO", 6, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonSail.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonCannon = new Item("historical_heritage", "UpgradeShipGalleonCannonDO");
            // Cannon: 32 iron, 32 WoodResinDO and 8 chains. The resin-wood takes four forge
            // crafts, which leaves 8 over.
            UpgradeShipGalleonCannon.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonCannon.RequiredItems.Add("DraughtShipCannonDO", 1, 0);
            UpgradeShipGalleonCannon.RequiredItems.Add("Iron", 32, 0);
            UpgradeShipGalleonCannon.RequiredItems.Add("WoodResinDO", 32, 0);
            UpgradeShipGalleonCannon.RequiredItems.Add("Chain", 8, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonCannon.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonNest = new Item("historical_heritage", "UpgradeShipGalleonNestDO");
            // Nest: 15 WoodTarDO, 40 bronze nails and 4 ropes.
            UpgradeShipGalleonNest.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonNest.RequiredItems.Add("DraughtShipNestDO", 1, 0);
            UpgradeShipGalleonNest.RequiredItems.Add("WoodTarDO", 15, 0);
            UpgradeShipGalleonNest.RequiredItems.Add("BronzeNails", 40, 0);
            UpgradeShipGalleonNest.RequiredItems.Add("ShipRopeDO", 4, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonNest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonLantern = new Item("historical_heritage", "UpgradeShipGalleonLanternDO");
            // Lantern: 6 of the game's lanterns plus 20 FittingsBronzeDO, which cost 4 bronze at 5
            // fittings per bar.
            UpgradeShipGalleonLantern.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonLantern.RequiredItems.Add("DraughtShipLanternDO", 1, 0);
            UpgradeShipGalleonLantern.RequiredItems.Add("Lantern", 6, 0);
            UpgradeShipGalleonLantern.RequiredItems.Add("FittingsBronzeDO", 20, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonLantern.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonBrazier = new Item("historical_heritage", "UpgradeShipGalleonBrazierDO");
            // Brazier: iron, bronze and resin only, beside the draught; no forge-made input.
            UpgradeShipGalleonBrazier.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonBrazier.RequiredItems.Add("DraughtShipBrazierDO", 1, 0);
            UpgradeShipGalleonBrazier.RequiredItems.Add("Iron", 3, 0);
            UpgradeShipGalleonBrazier.RequiredItems.Add("Bronze", 6, 0);
            UpgradeShipGalleonBrazier.RequiredItems.Add("Resin", 9, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonBrazier.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonBell = new Item("historical_heritage", "UpgradeShipGalleonBellDO");
            // Bell: 3 iron, 10 iron nails and a single rope.
            UpgradeShipGalleonBell.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonBell.RequiredItems.Add("DraughtShipBellDO", 1, 0);
            UpgradeShipGalleonBell.RequiredItems.Add("Iron", 3, 0);
            UpgradeShipGalleonBell.RequiredItems.Add("IronNails", 10, 0);
            UpgradeShipGalleonBell.RequiredItems.Add("ShipRopeDO", 1, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonBell.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonBarrel = new Item("historical_heritage", "UpgradeShipGalleonBarrelDO");
            // Barrel: 10 WoodResinDO is exactly one forge craft; it also needs 6 barrel rings and
            // 20 barley.
            UpgradeShipGalleonBarrel.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonBarrel.RequiredItems.Add("DraughtShipBarrelDO", 1, 0);
            UpgradeShipGalleonBarrel.RequiredItems.Add("WoodResinDO", 10, 0);
            UpgradeShipGalleonBarrel.RequiredItems.Add("BarrelRings", 6, 0);
            UpgradeShipGalleonBarrel.RequiredItems.Add("Barley", 20, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonBarrel.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonAnvil = new Item("historical_heritage", "UpgradeShipGalleonAnvilDO");
            // Anvil: 10 FittingsSilverDO cost 2 silver, so this upgrade needs silver on top of 8
            // iron and 12 round logs.
            UpgradeShipGalleonAnvil.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonAnvil.RequiredItems.Add("DraughtShipAnvilDO", 1, 0);
            UpgradeShipGalleonAnvil.RequiredItems.Add("Iron", 8, 0);
            UpgradeShipGalleonAnvil.RequiredItems.Add("RoundLog", 12, 0);
            UpgradeShipGalleonAnvil.RequiredItems.Add("FittingsSilverDO", 10, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonAnvil.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonCartography = new Item("historical_heritage", "UpgradeShipGalleonCartographyDO");
            // Cartography: one forge craft of WoodResinDO, 4 coal and a single feather.
            UpgradeShipGalleonCartography.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonCartography.RequiredItems.Add("DraughtShipCartographyDO", 1, 0);
            UpgradeShipGalleonCartography.RequiredItems.Add("WoodResinDO", 10, 0);
            UpgradeShipGalleonCartography.RequiredItems.Add("Coal", 4, 0);
            UpgradeShipGalleonCartography.RequiredItems.Add("Feathers", 1, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonCartography.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonAnchor = new Item("historical_heritage", "UpgradeShipGalleonAnchorDO");
            // Anchor: 16 iron plus 10 FittingsIronDO (2 more iron) makes 18 iron in all, plus 3
            // ropes.
            UpgradeShipGalleonAnchor.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonAnchor.RequiredItems.Add("DraughtShipAnchorDO", 1, 0);
            UpgradeShipGalleonAnchor.RequiredItems.Add("Iron", 16, 0);
            UpgradeShipGalleonAnchor.RequiredItems.Add("FittingsIronDO", 10, 0);
            UpgradeShipGalleonAnchor.RequiredItems.Add("ShipRopeDO", 3, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonAnchor.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonSeating = new Item("historical_heritage", "UpgradeShipGalleonSeatingDO");
            // Seating: 12 WoodResinDO takes two forge crafts; it also needs 4 iron and 20 bronze
            // nails.
            UpgradeShipGalleonSeating.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonSeating.RequiredItems.Add("DraughtShipSeatingDO", 1, 0);
            UpgradeShipGalleonSeating.RequiredItems.Add("WoodResinDO", 12, 0);
            UpgradeShipGalleonSeating.RequiredItems.Add("Iron", 4, 0);
            UpgradeShipGalleonSeating.RequiredItems.Add("BronzeNails", 20, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonSeating.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonQuarters = new Item("historical_heritage", "UpgradeShipGalleonQuartersDO");
            // Quarters: 12 WoodTarDO, 6 black metal and 10 linen thread.
            UpgradeShipGalleonQuarters.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonQuarters.RequiredItems.Add("DraughtShipQuartersDO", 1, 0);
            UpgradeShipGalleonQuarters.RequiredItems.Add("WoodTarDO", 12, 0);
            UpgradeShipGalleonQuarters.RequiredItems.Add("BlackMetal", 6, 0);
            UpgradeShipGalleonQuarters.RequiredItems.Add("LinenThread", 10, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonQuarters.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonBoarding = new Item("historical_heritage", "UpgradeShipGalleonBoardingDO");
            // Boarding: 6 WoodResinDO from one forge craft, 4 bronze and 2 ropes.
            UpgradeShipGalleonBoarding.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonBoarding.RequiredItems.Add("DraughtShipBoardingDO", 1, 0);
            UpgradeShipGalleonBoarding.RequiredItems.Add("WoodResinDO", 6, 0);
            UpgradeShipGalleonBoarding.RequiredItems.Add("Bronze", 4, 0);
            UpgradeShipGalleonBoarding.RequiredItems.Add("ShipRopeDO", 2, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonBoarding.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonMist = new Item("historical_heritage", "UpgradeShipGalleonMistDO");
            // Mist: 10 linen thread, 6 black metal and 3 wisps.
            UpgradeShipGalleonMist.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonMist.RequiredItems.Add("DraughtShipMistDO", 1, 0);
            UpgradeShipGalleonMist.RequiredItems.Add("LinenThread", 10, 0);
            UpgradeShipGalleonMist.RequiredItems.Add("BlackMetal", 6, 0);
            UpgradeShipGalleonMist.RequiredItems.Add("Wisp", 3, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonMist.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item UpgradeShipGalleonRepair = new Item("historical_heritage", "UpgradeShipGalleonRepairDO");
            // Repair: 30 FittingsIronDO (6 iron), the largest fittings stack among the upgrades,
            // with 40 fine wood and 120 bronze nails.
            UpgradeShipGalleonRepair.Crafting.Add("NavalWorkshopDO", 1);
            UpgradeShipGalleonRepair.RequiredItems.Add("DraughtShipRepairDO", 1, 0);
            UpgradeShipGalleonRepair.RequiredItems.Add("FineWood", 40, 0);
            UpgradeShipGalleonRepair.RequiredItems.Add("FittingsIronDO", 30, 0);
            UpgradeShipGalleonRepair.RequiredItems.Add("BronzeNails", 120, 0);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(UpgradeShipGalleonRepair.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CannonballStone = new Item("historical_heritage", "CannonballStoneDO");
            // One craft of 25 stone gives 50 balls, so each ball costs half a stone.
            CannonballStone.Crafting.Add("NavalWorkshopDO", 1);
            CannonballStone.RequiredItems.Add("Stone", 25, 0);
            CannonballStone.CraftAmount = 50;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CannonballStone.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CannonballIron = new Item("historical_heritage", "CannonballIronDO");
            // Two iron and 10 coal per batch of 50.
            CannonballIron.Crafting.Add("NavalWorkshopDO", 1);
            CannonballIron.RequiredItems.Add("Iron", 2, 0);
            CannonballIron.RequiredItems.Add("Coal", 10, 0);
            CannonballIron.CraftAmount = 50;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CannonballIron.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CannonballBlackmetal = new Item("historical_heritage", "CannonballBlackmetalDO");
            // Three black metal and 10 coal per batch of 50.
            CannonballBlackmetal.Crafting.Add("NavalWorkshopDO", 1);
            CannonballBlackmetal.RequiredItems.Add("BlackMetal", 3, 0);
            CannonballBlackmetal.RequiredItems.Add("Coal", 10, 0);
            CannonballBlackmetal.CraftAmount = 50;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CannonballBlackmetal.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CannonballGrausten = new Item("historical_heritage", "CannonballGraustenDO");
            CannonballGrausten.Crafting.Add("NavalWorkshopDO", 1);
            // Fifty Grausten for 50 balls, one stone per ball.
            CannonballGrausten.RequiredItems.Add("Grausten", 50, 0);
            CannonballGrausten.CraftAmount = 50;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CannonballGrausten.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CannonballBomb = new Item("historical_heritage", "CannonballBombDO");
            // Bomb rounds yield only 10 per craft of 1 iron, 5 surtling cores, 3 tar and 40 coal,
            // so each round costs half a core and 4 coal.
            CannonballBomb.Crafting.Add("NavalWorkshopDO", 1);
            CannonballBomb.RequiredItems.Add("Iron", 1, 0);
            CannonballBomb.RequiredItems.Add("SurtlingCore", 5, 0);
            CannonballBomb.RequiredItems.Add("Tar", 3, 0);
            CannonballBomb.RequiredItems.Add("Coal", 40, 0);
            CannonballBomb.CraftAmount = 10;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CannonballBomb.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CannonballBasic = new Item("historical_heritage", "CannonballBasicDO");
            // The basic cannonball gets a shader swap only and no recipe in this method.
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CannonballBasic.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
///////////////////////////
// End of Ship Parts
///////////////////////////

///////////////////////////
// Start of Smithing Objects
///////////////////////////
            Item SmithingBook = new Item("historical_heritage", "BookSmithingDO");
            // 100 coins, behind the same unlock key as the parrot and the rope.
            SmithingBook.Trade.RequiredGlobalKey = "defeated_eikthyr";
            SmithingBook.Trade.Trader = Trader.Haldor;
            SmithingBook.Trade.Price = 100;
            SmithingBook.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SmithingBook.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item WoodResinRes = new Item("historical_heritage", "WoodResinDO");
            // Forge level 1. Ten wood and 10 resin yield 10, one of each per unit. Recipes buy in
            // these batches, so an amount like 15 means two crafts.
            WoodResinRes.Crafting.Add("ForgeOfAgesDO", 1);
            WoodResinRes.RequiredItems.Add("Wood", 10, 0);
            WoodResinRes.RequiredItems.Add("Resin", 10, 0);
            WoodResinRes.CraftAmount = 10;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(WoodResinRes.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item WoodTar = new Item("historical_heritage", "WoodTarDO");
            // One fine wood and one tar make one tar-wood, so there is no batching and amounts map
            // one to one.
            WoodTar.Crafting.Add("ForgeOfAgesDO", 1);
            WoodTar.RequiredItems.Add("FineWood", 1, 0);
            WoodTar.RequiredItems.Add("Tar", 1, 0);
            WoodTar.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(WoodTar.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item Bronzefittings = new Item("historical_heritage", "FittingsBronzeDO");
            // One bronze bar yields 5 fittings. All five fittings recipes share this 1-to-5 ratio,
            // so N fittings take N/5 crafts rounded up; 12 fittings, for example, need 3 bars.
            Bronzefittings.Crafting.Add("ForgeOfAgesDO", 1);
            Bronzefittings.RequiredItems.Add("Bronze", 1, 0);
            Bronzefittings.CraftAmount = 5;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(Bronzefittings.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item Ironfittings = new Item("historical_heritage", "FittingsIronDO");
            // The iron version of the same ratio. Iron fittings feed the plague and sailor sets,
            // several ship upgrades and the forge's fourth tier.
            Ironfittings.Crafting.Add("ForgeOfAgesDO", 1);
            Ironfittings.RequiredItems.Add("Iron", 1, 0);
            Ironfittings.CraftAmount = 5;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(Ironfittings.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item Silverfittings = new Item("historical_heritage", "FittingsSilverDO");
            // Silver fittings feed the Gunjang set, the anvil upgrade and ForgeOfAgesExt3.
            Silverfittings.Crafting.Add("ForgeOfAgesDO", 1);
            Silverfittings.RequiredItems.Add("Silver", 1, 0);
            Silverfittings.CraftAmount = 5;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(Silverfittings.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item Blackmetalfittings = new Item("historical_heritage", "FittingsBlackmetalDO");
            // Black-metal fittings feed the Captain, Bashrad, Crusader and Daowei recipes at 15 to
            // 40 per item.
            Blackmetalfittings.Crafting.Add("ForgeOfAgesDO", 1);
            Blackmetalfittings.RequiredItems.Add("BlackMetal", 1, 0);
            Blackmetalfittings.CraftAmount = 5;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(Blackmetalfittings.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item Flametalfittings = new Item("historical_heritage", "FittingsFlametalDO");
            // Flametal fittings are used only by the level-4 Shogun recipes and the flametal
            // pickaxe.
            Flametalfittings.Crafting.Add("ForgeOfAgesDO", 1);
            Flametalfittings.RequiredItems.Add("FlametalNew", 1, 0);
            Flametalfittings.CraftAmount = 5;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(Flametalfittings.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
/////////////////////////
// End Smithing Objects
/////////////////////////

/////////////////////////
// Start Tools
/////////////////////////
            Item SignalBoardingTool = new Item("historical_heritage", "ToolSignalBoardingDO");
            // Made at the naval workshop like the upgrades: 3 iron, 6 round logs and 10 resin give
            // one tool.
            SignalBoardingTool.Crafting.Add("NavalWorkshopDO", 1);
            SignalBoardingTool.RequiredItems.Add("Iron", 3, 0);
            SignalBoardingTool.RequiredItems.Add("RoundLog", 6, 0);
            SignalBoardingTool.RequiredItems.Add("Resin", 10, 0);
            SignalBoardingTool.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SignalBoardingTool.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////
            Item MinerChest = new Item("historical_heritage", "ArmorMinerChestDO");
            // Forge level 1. RequiredUpgradeItems is the cost of raising the item's quality, here
            // 3 bronze and 1 deer hide, kept apart from the first-craft list.
            MinerChest.Crafting.Add("ForgeOfAgesDO", 1);
            MinerChest.RequiredItems.Add("Bronze", 6, 0);
            MinerChest.RequiredItems.Add("DeerHide", 3, 0);
            // Ten bronze fittings cost 2 bars, so a first craft of this piece uses 8 bronze in
            // all.
            MinerChest.RequiredItems.Add("FittingsBronzeDO", 10, 0);
            MinerChest.RequiredUpgradeItems.Add("Bronze", 3, 0);
            MinerChest.RequiredUpgradeItems.Add("DeerHide", 1, 0);
            MinerChest.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(MinerChest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item MinerLegs = new Item("historical_heritage", "ArmorMinerLegsDO");
            // The legs copy the chest's first-craft and upgrade costs exactly.
            MinerLegs.Crafting.Add("ForgeOfAgesDO", 1);
            MinerLegs.RequiredItems.Add("Bronze", 6, 0);
            MinerLegs.RequiredItems.Add("DeerHide", 3, 0);
            MinerLegs.RequiredItems.Add("FittingsBronzeDO", 10, 0);
            MinerLegs.RequiredUpgradeItems.Add("Bronze", 3, 0);
            MinerLegs.RequiredUpgradeItems.Add("DeerHide", 1, 0);
            MinerLegs.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(MinerLegs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item MinerHelmet = new Item("historical_heritage", "ArmorMinerHelmetDO");
            // Same costs as the chest and legs.
            MinerHelmet.Crafting.Add("ForgeOfAgesDO", 1);
            MinerHelmet.RequiredItems.Add("Bronze", 6, 0);
            MinerHelmet.RequiredItems.Add("DeerHide", 3, 0);
            MinerHelmet.RequiredItems.Add("FittingsBronzeDO", 10, 0);
            MinerHelmet.RequiredUpgradeItems.Add("Bronze", 3, 0);
            MinerHelmet.RequiredUpgradeItems.Add("DeerHide", 1, 0);
            MinerHelmet.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(MinerHelmet.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item MinerCape = new Item("historical_heritage", "ArmorMinerCapeDO");
            // The cape adds 20 round logs, needs 15 fittings (3 bronze) and upgrades with logs
            // instead of hide.
            MinerCape.Crafting.Add("ForgeOfAgesDO", 1);
            MinerCape.RequiredItems.Add("Bronze", 6, 0);
            MinerCape.RequiredItems.Add("RoundLog", 20, 0);
            MinerCape.RequiredItems.Add("DeerHide", 3, 0);
            MinerCape.RequiredItems.Add("FittingsBronzeDO", 15, 0);
            MinerCape.RequiredUpgradeItems.Add("Bronze", 3, 0);
            MinerCape.RequiredUpgradeItems.Add("RoundLog", 10, 0);
            MinerCape.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(MinerCape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item MinerBelt = new Item("historical_heritage", "ArmorMinerBeltDO");
            // The belt has no upgrade list and consumes a crafted PickaxeDualMinerBronzeDO.
            // Counting the pickaxe, bronze comes to 6 + 12 plus 6 bars for the 30 fittings, 24
            // bars in all. It is one of the nine names IsBeltItem accepts.
            MinerBelt.Crafting.Add("ForgeOfAgesDO", 1);
            MinerBelt.RequiredItems.Add("PickaxeDualMinerBronzeDO", 1, 0);
            MinerBelt.RequiredItems.Add("Bronze", 6, 0);
            MinerBelt.RequiredItems.Add("DeerHide", 6, 0);
            MinerBelt.RequiredItems.Add("FittingsBronzeDO", 20, 0);
            MinerBelt.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(MinerBelt.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            /////////////

            Item PoisonChest = new Item("historical_heritage", "ArmorPlagueChestDO");
            // Plague set at forge level 1: troll hide, leather scraps and 25 iron fittings (5
            // iron) per main piece.
            PoisonChest.Crafting.Add("ForgeOfAgesDO", 1);
            PoisonChest.RequiredItems.Add("TrollHide", 10, 0);
            PoisonChest.RequiredItems.Add("LeatherScraps", 10, 0);
            PoisonChest.RequiredItems.Add("FittingsIronDO", 25, 0);
            PoisonChest.RequiredUpgradeItems.Add("TrollHide", 5, 0);
            PoisonChest.RequiredUpgradeItems.Add("LeatherScraps", 5, 0);
            PoisonChest.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PoisonChest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PoisonLegs = new Item("historical_heritage", "ArmorPlagueLegsDO");
            PoisonLegs.Crafting.Add("ForgeOfAgesDO", 1);
            PoisonLegs.RequiredItems.Add("TrollHide", 10, 0);
            PoisonLegs.RequiredItems.Add("LeatherScraps", 10, 0);
            PoisonLegs.RequiredItems.Add("FittingsIronDO", 25, 0);
            PoisonLegs.RequiredUpgradeItems.Add("TrollHide", 5, 0);
            PoisonLegs.RequiredUpgradeItems.Add("LeatherScraps", 5, 0);
            PoisonLegs.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PoisonLegs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PoisonHelmet = new Item("historical_heritage", "ArmorPlagueHelmetDO");
            PoisonHelmet.Crafting.Add("ForgeOfAgesDO", 1);
            PoisonHelmet.RequiredItems.Add("TrollHide", 10, 0);
            PoisonHelmet.RequiredItems.Add("LeatherScraps", 10, 0);
            // Only the helmet adds 2 rubies to the shared plague costs.
            PoisonHelmet.RequiredItems.Add("Ruby", 2, 0);
            PoisonHelmet.RequiredItems.Add("FittingsIronDO", 25, 0);
            PoisonHelmet.RequiredUpgradeItems.Add("TrollHide", 5, 0);
            PoisonHelmet.RequiredUpgradeItems.Add("LeatherScraps", 5, 0);
            PoisonHelmet.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PoisonHelmet.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PoisonCape = new Item("historical_heritage", "ArmorPlagueCapeDO");
            // The cape uses smaller stacks: 6 hide, 6 scraps and 15 fittings, with upgrades at
            // half those amounts.
            PoisonCape.Crafting.Add("ForgeOfAgesDO", 1);
            PoisonCape.RequiredItems.Add("TrollHide", 6, 0);
            PoisonCape.RequiredItems.Add("LeatherScraps", 6, 0);
            PoisonCape.RequiredItems.Add("FittingsIronDO", 15, 0);
            PoisonCape.RequiredUpgradeItems.Add("TrollHide", 3, 0);
            PoisonCape.RequiredUpgradeItems.Add("LeatherScraps", 3, 0);
            PoisonCape.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PoisonCape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////
            
            Item PoisonBelt = new Item("historical_heritage", "ArmorPlagueBeltDO");
            // Consumes 13 poison-resist meads and 20 yellow mushrooms. Its 30 iron fittings cost 6
            // iron.
            PoisonBelt.Crafting.Add("ForgeOfAgesDO", 1);
            PoisonBelt.RequiredItems.Add("MeadPoisonResist", 13, 0);
            PoisonBelt.RequiredItems.Add("MushroomYellow", 20, 0);
            PoisonBelt.RequiredItems.Add("LeatherScraps", 10, 0);
            PoisonBelt.RequiredItems.Add("FittingsIronDO", 30, 0);
            PoisonBelt.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PoisonBelt.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PirateChest = new Item("historical_heritage", "ArmorSailorChestDO");
            // Sailor set at forge level 1: deer hide, leather scraps and 25 iron fittings per main
            // piece.
            PirateChest.Crafting.Add("ForgeOfAgesDO", 1);
            PirateChest.RequiredItems.Add("DeerHide", 6, 0);
            PirateChest.RequiredItems.Add("LeatherScraps", 12, 0);
            PirateChest.RequiredItems.Add("FittingsIronDO", 25, 0);
            PirateChest.RequiredUpgradeItems.Add("DeerHide", 2, 0);
            PirateChest.RequiredUpgradeItems.Add("LeatherScraps", 6, 0);
            PirateChest.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PirateChest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PirateLegs = new Item("historical_heritage", "ArmorSailorLegsDO");
            PirateLegs.Crafting.Add("ForgeOfAgesDO", 1);
            PirateLegs.RequiredItems.Add("DeerHide", 6, 0);
            PirateLegs.RequiredItems.Add("LeatherScraps", 12, 0);
            PirateLegs.RequiredItems.Add("FittingsIronDO", 25, 0);
            PirateLegs.RequiredUpgradeItems.Add("DeerHide", 2, 0);
            PirateLegs.RequiredUpgradeItems.Add("LeatherScraps", 6, 0);
            PirateLegs.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PirateLegs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PirateHelmet = new Item("historical_heritage", "ArmorSailorHelmetDO");
            PirateHelmet.Crafting.Add("ForgeOfAgesDO", 1);
            PirateHelmet.RequiredItems.Add("DeerHide", 6, 0);
            PirateHelmet.RequiredItems.Add("LeatherScraps", 12, 0);
            PirateHelmet.RequiredItems.Add("FittingsIronDO", 25, 0);
            PirateHelmet.RequiredUpgradeItems.Add("DeerHide", 2, 0);
            PirateHelmet.RequiredUpgradeItems.Add("LeatherScraps", 6, 0);
            PirateHelmet.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PirateHelmet.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PirateCape = new Item("historical_heritage", "ArmorSailorCapeDO");
            // The cape needs two-thirds of a main piece's hide and scraps and 15 fittings.
            PirateCape.Crafting.Add("ForgeOfAgesDO", 1);
            PirateCape.RequiredItems.Add("DeerHide", 4, 0);
            PirateCape.RequiredItems.Add("LeatherScraps", 8, 0);
            PirateCape.RequiredItems.Add("FittingsIronDO", 15, 0);
            PirateCape.RequiredUpgradeItems.Add("DeerHide", 2, 0);
            PirateCape.RequiredUpgradeItems.Add("LeatherScraps", 4, 0);
            PirateCape.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PirateCape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PirateBelt = new Item("historical_heritage", "ArmorSailorBeltDO");
            // Unlike several other belts it consumes no weapon; it takes 2 leech trophies and 30
            // iron fittings (6 iron).
            PirateBelt.Crafting.Add("ForgeOfAgesDO", 1);
            PirateBelt.RequiredItems.Add("TrophyLeech", 2, 0);
            PirateBelt.RequiredItems.Add("Iron", 6, 0);
            PirateBelt.RequiredItems.Add("TrollHide", 10, 0);
            PirateBelt.RequiredItems.Add("FittingsIronDO", 30, 0);
            PirateBelt.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PirateBelt.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item SkullChest = new Item("historical_heritage", "ArmorCaptainChestDO");
            // The Captain set needs forge level 3. Each piece's 30 black-metal fittings cost 6
            // black metal.
            SkullChest.Crafting.Add("ForgeOfAgesDO", 3);
            SkullChest.RequiredItems.Add("Carapace", 4, 0);
            SkullChest.RequiredItems.Add("ScaleHide", 4, 0);
            SkullChest.RequiredItems.Add("LinenThread", 30, 0);
            SkullChest.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            SkullChest.RequiredUpgradeItems.Add("Carapace", 2, 0);
            SkullChest.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            SkullChest.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SkullChest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////
 
            Item SkullLegs = new Item("historical_heritage", "ArmorCaptainLegsDO");
            SkullLegs.Crafting.Add("ForgeOfAgesDO", 3);
            SkullLegs.RequiredItems.Add("Carapace", 4, 0);
            SkullLegs.RequiredItems.Add("ScaleHide", 4, 0);
            SkullLegs.RequiredItems.Add("LinenThread", 30, 0);
            SkullLegs.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            SkullLegs.RequiredUpgradeItems.Add("Carapace", 2, 0);
            SkullLegs.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            SkullLegs.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SkullLegs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item SkullCap = new Item("historical_heritage", "ArmorCaptainHelmetDO");
            SkullCap.Crafting.Add("ForgeOfAgesDO", 3);
            SkullCap.RequiredItems.Add("Carapace", 4, 0);
            SkullCap.RequiredItems.Add("ScaleHide", 4, 0);
            SkullCap.RequiredItems.Add("LinenThread", 30, 0);
            SkullCap.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            SkullCap.RequiredUpgradeItems.Add("Carapace", 2, 0);
            SkullCap.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            SkullCap.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SkullCap.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item SkullCape = new Item("historical_heritage", "ArmorCaptainCapeDO");
            // The cape replaces carapace with 4 iron and keeps scale hide in its upgrade list.
            SkullCape.Crafting.Add("ForgeOfAgesDO", 3);
            SkullCape.RequiredItems.Add("Iron", 4, 0);
            SkullCape.RequiredItems.Add("ScaleHide", 4, 0);
            SkullCape.RequiredItems.Add("LinenThread", 10, 0);
            SkullCape.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            SkullCape.RequiredUpgradeItems.Add("Iron", 2, 0);
            SkullCape.RequiredUpgradeItems.Add("ScaleHide", 2, 0);
            SkullCape.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SkullCape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////
 
            Item SkullBelt = new Item("historical_heritage", "ArmorCaptainBeltDO");
            // The forge level here is 1, but the consumed cutlass needs level 3, so the
            // belt cannot be crafted before level 3 in practice.
            SkullBelt.Crafting.Add("ForgeOfAgesDO", 1);
            SkullBelt.RequiredItems.Add("SwordCaptainCutlassDO", 1, 0);
            SkullBelt.RequiredItems.Add("ScaleHide", 6, 0);
            SkullBelt.RequiredItems.Add("LinenThread", 20, 0);
            // Counting the consumed cutlass, the belt takes 40 + 40 = 80 black-metal fittings, or
            // 16 black metal.
            SkullBelt.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            SkullBelt.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SkullBelt.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item SkullTrinketNecklace = new Item("historical_heritage", "ArmorCaptainTrinketDO");
            // The trinket needs forge level 1 and consumes a serpent trophy and a silver necklace.
            // It is not among the names IsBeltItem checks.
            SkullTrinketNecklace.Crafting.Add("ForgeOfAgesDO", 1);
            SkullTrinketNecklace.RequiredItems.Add("TrophySerpent", 1, 0);
            SkullTrinketNecklace.RequiredItems.Add("LinenThread", 10, 0);
            SkullTrinketNecklace.RequiredItems.Add("SilverNecklace", 1, 0);
            SkullTrinketNecklace.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            SkullTrinketNecklace.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SkullTrinketNecklace.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangChest = new Item("historical_heritage", "ArmorGunjangChestDO");
            // Gunjang set at forge level 2, silver-based: 18 silver plus 20 silver fittings (4
            // bars) makes 22 silver per main piece.
            GunjangChest.Crafting.Add("ForgeOfAgesDO", 2);
            GunjangChest.RequiredItems.Add("Silver", 18, 0);
            GunjangChest.RequiredItems.Add("WolfPelt", 10, 0);
            GunjangChest.RequiredItems.Add("FittingsSilverDO", 20, 0);
            GunjangChest.RequiredUpgradeItems.Add("Silver", 4, 0);
            GunjangChest.RequiredUpgradeItems.Add("WolfPelt", 3, 0);
            GunjangChest.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangChest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangLegs = new Item("historical_heritage", "ArmorGunjangLegsDO");
            GunjangLegs.Crafting.Add("ForgeOfAgesDO", 2);
            GunjangLegs.RequiredItems.Add("Silver", 18, 0);
            GunjangLegs.RequiredItems.Add("WolfPelt", 10, 0);
            GunjangLegs.RequiredItems.Add("FittingsSilverDO", 20, 0);
            GunjangLegs.RequiredUpgradeItems.Add("Silver", 4, 0);
            GunjangLegs.RequiredUpgradeItems.Add("WolfPelt", 3, 0);
            GunjangLegs.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangLegs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangHelmet = new Item("historical_heritage", "ArmorGunjangHelmetDO");
            GunjangHelmet.Crafting.Add("ForgeOfAgesDO", 2);
            GunjangHelmet.RequiredItems.Add("Silver", 18, 0);
            GunjangHelmet.RequiredItems.Add("WolfPelt", 10, 0);
            // Only the helmet adds 6 obsidian.
            GunjangHelmet.RequiredItems.Add("Obsidian", 6, 0);
            GunjangHelmet.RequiredItems.Add("FittingsSilverDO", 20, 0);
            GunjangHelmet.RequiredUpgradeItems.Add("Silver", 4, 0);
            GunjangHelmet.RequiredUpgradeItems.Add("WolfPelt", 3, 0);
            GunjangHelmet.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangHelmet.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangCape = new Item("historical_heritage", "ArmorGunjangCapeDO");
            // The cape needs 10 silver plus 25 fittings (5 bars), 15 silver in all.
            GunjangCape.Crafting.Add("ForgeOfAgesDO", 2);
            GunjangCape.RequiredItems.Add("Silver", 10, 0);
            GunjangCape.RequiredItems.Add("WolfPelt", 4, 0);
            GunjangCape.RequiredItems.Add("FittingsSilverDO", 25, 0);
            GunjangCape.RequiredUpgradeItems.Add("Silver", 4, 0);
            GunjangCape.RequiredUpgradeItems.Add("WolfPelt", 2, 0);
            GunjangCape.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangCape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangBelt = new Item("historical_heritage", "ArmorGunjangBeltDO");
            // Consumes a SwordGunjangSamingeomDO, also a level-2 recipe, so the belt is craftable
            // as soon as the sword is. Silver in all comes to 6 + 26 for the sword, plus 3 and 4
            // bars for the two fittings stacks, 39 in total.
            GunjangBelt.Crafting.Add("ForgeOfAgesDO", 2);
            GunjangBelt.RequiredItems.Add("SwordGunjangSamingeomDO", 1, 0);
            GunjangBelt.RequiredItems.Add("Silver", 6, 0);
            GunjangBelt.RequiredItems.Add("WolfPelt", 12, 0);
            GunjangBelt.RequiredItems.Add("FittingsSilverDO", 15, 0);
            GunjangBelt.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangBelt.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            /////////////

            Item BashradChest = new Item("historical_heritage", "ArmorBashradChestDO");
            // Bashrad set at forge level 3: 25 black metal plus 30 fittings (6 more black metal)
            // makes 31 per main piece.
            BashradChest.Crafting.Add("ForgeOfAgesDO", 3);
            BashradChest.RequiredItems.Add("BlackMetal", 25, 0);
            BashradChest.RequiredItems.Add("LinenThread", 20, 0);
            BashradChest.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            BashradChest.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
            BashradChest.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            BashradChest.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradChest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item BashradLegs = new Item("historical_heritage", "ArmorBashradLegsDO");
            BashradLegs.Crafting.Add("ForgeOfAgesDO", 3);
            BashradLegs.RequiredItems.Add("BlackMetal", 25, 0);
            BashradLegs.RequiredItems.Add("LinenThread", 20, 0);
            BashradLegs.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            BashradLegs.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
            BashradLegs.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            BashradLegs.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradLegs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item BashradHelmet = new Item("historical_heritage", "ArmorBashradHelmetDO");
            BashradHelmet.Crafting.Add("ForgeOfAgesDO", 3);
            BashradHelmet.RequiredItems.Add("BlackMetal", 25, 0);
            BashradHelmet.RequiredItems.Add("LinenThread", 20, 0);
            BashradHelmet.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            BashradHelmet.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
            BashradHelmet.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            BashradHelmet.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradHelmet.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item BashradCape = new Item("historical_heritage", "ArmorBashradCapeDO");
            // The cape uses lox pelts and linen rather than black metal, beside 15 fittings.
            BashradCape.Crafting.Add("ForgeOfAgesDO", 3);
            BashradCape.RequiredItems.Add("LoxPelt", 6, 0);
            BashradCape.RequiredItems.Add("LinenThread", 14, 0);
            BashradCape.RequiredItems.Add("FittingsBlackmetalDO", 15, 0);
            BashradCape.RequiredUpgradeItems.Add("LoxPelt", 3, 0);
            BashradCape.RequiredUpgradeItems.Add("LinenThread", 7, 0);
            BashradCape.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradCape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item BashradBelt = new Item("historical_heritage", "ArmorBashradBeltDO");
            // Consumes a SwordDualBashradDO from the same level. Black metal, counting the sword
            // and both fittings stacks, is 20 + 36 + 6 + 4 = 66.
            BashradBelt.Crafting.Add("ForgeOfAgesDO", 3);
            BashradBelt.RequiredItems.Add("SwordDualBashradDO", 1, 0);
            BashradBelt.RequiredItems.Add("BlackMetal", 20, 0);
            BashradBelt.RequiredItems.Add("LinenThread", 30, 0);
            BashradBelt.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            BashradBelt.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradBelt.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            /////////////

            Item CrusaderChest = new Item("historical_heritage", "ArmorCrusaderChestDO");
            // Crusader main pieces have exactly the Bashrad costs; only the prefab names differ.
            CrusaderChest.Crafting.Add("ForgeOfAgesDO", 3);
            CrusaderChest.RequiredItems.Add("BlackMetal", 25, 0);
            CrusaderChest.RequiredItems.Add("LinenThread", 20, 0);
            CrusaderChest.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            CrusaderChest.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
            CrusaderChest.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            CrusaderChest.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CrusaderChest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CrusaderLegs = new Item("historical_heritage", "ArmorCrusaderLegsDO");
            CrusaderLegs.Crafting.Add("ForgeOfAgesDO", 3);
            CrusaderLegs.RequiredItems.Add("BlackMetal", 25, 0);
            CrusaderLegs.RequiredItems.Add("LinenThread", 20, 0);
            CrusaderLegs.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            CrusaderLegs.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
            CrusaderLegs.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            CrusaderLegs.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CrusaderLegs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CrusaderHelmet = new Item("historical_heritage", "ArmorCrusaderHelmetDO");
            CrusaderHelmet.Crafting.Add("ForgeOfAgesDO", 3);
            CrusaderHelmet.RequiredItems.Add("BlackMetal", 25, 0);
            CrusaderHelmet.RequiredItems.Add("LinenThread", 20, 0);
            CrusaderHelmet.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            CrusaderHelmet.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
            CrusaderHelmet.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            CrusaderHelmet.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CrusaderHelmet.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CrusaderCape = new Item("historical_heritage", "ArmorCrusaderCapeDO");
            // The cape needs 10 lox pelts, 10 linen and 15 fittings.
            CrusaderCape.Crafting.Add("ForgeOfAgesDO", 3);
            CrusaderCape.RequiredItems.Add("LoxPelt", 10, 0);
            CrusaderCape.RequiredItems.Add("LinenThread", 10, 0);
            CrusaderCape.RequiredItems.Add("FittingsBlackmetalDO", 15, 0);
            CrusaderCape.RequiredUpgradeItems.Add("LoxPelt", 4, 0);
            CrusaderCape.RequiredUpgradeItems.Add("LinenThread", 5, 0);
            CrusaderCape.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CrusaderCape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CrusaderBelt = new Item("historical_heritage", "ArmorCrusaderBeltDO");
            // Consumes a SwordCrusaderDO: 20 + 22 + 6 + 4 = 52 black metal in all, counting both
            // fittings stacks.
            CrusaderBelt.Crafting.Add("ForgeOfAgesDO", 3);
            CrusaderBelt.RequiredItems.Add("SwordCrusaderDO", 1, 0);
            CrusaderBelt.RequiredItems.Add("BlackMetal", 20, 0);
            CrusaderBelt.RequiredItems.Add("LinenThread", 30, 0);
            CrusaderBelt.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            CrusaderBelt.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CrusaderBelt.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            /////////////

            Item DaoweiChest = new Item("historical_heritage", "ArmorDaoweiChestDO");
            // Daowei set at forge level 3, carapace-heavy: 16 carapace per main piece and 8 per
            // upgrade.
            DaoweiChest.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiChest.RequiredItems.Add("Carapace", 16, 0);
            DaoweiChest.RequiredItems.Add("ScaleHide", 4, 0);
            DaoweiChest.RequiredItems.Add("LinenThread", 25, 0);
            DaoweiChest.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            DaoweiChest.RequiredUpgradeItems.Add("Carapace", 8, 0);
            DaoweiChest.RequiredUpgradeItems.Add("ScaleHide", 2, 0);
            DaoweiChest.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiChest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiLegs = new Item("historical_heritage", "ArmorDaoweiLegsDO");
            DaoweiLegs.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiLegs.RequiredItems.Add("Carapace", 16, 0);
            DaoweiLegs.RequiredItems.Add("ScaleHide", 4, 0);
            DaoweiLegs.RequiredItems.Add("LinenThread", 25, 0);
            DaoweiLegs.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            DaoweiLegs.RequiredUpgradeItems.Add("Carapace", 8, 0);
            DaoweiLegs.RequiredUpgradeItems.Add("ScaleHide", 2, 0);
            DaoweiLegs.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiLegs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiHelmet = new Item("historical_heritage", "ArmorDaoweiHelmetDO");
            DaoweiHelmet.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiHelmet.RequiredItems.Add("Carapace", 16, 0);
            DaoweiHelmet.RequiredItems.Add("ScaleHide", 4, 0);
            // The helmet replaces linen thread with 2 feathers.
            DaoweiHelmet.RequiredItems.Add("Feathers", 2, 0);
            DaoweiHelmet.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            DaoweiHelmet.RequiredUpgradeItems.Add("Carapace", 8, 0);
            DaoweiHelmet.RequiredUpgradeItems.Add("ScaleHide", 2, 0);
            DaoweiHelmet.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiHelmet.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiCape = new Item("historical_heritage", "ArmorDaoweiCapeDO");
            // The cape drops scale hide and takes 30 linen thread instead.
            DaoweiCape.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiCape.RequiredItems.Add("Carapace", 10, 0);
            DaoweiCape.RequiredItems.Add("LinenThread", 30, 0);
            DaoweiCape.RequiredItems.Add("FittingsBlackmetalDO", 15, 0);
            DaoweiCape.RequiredUpgradeItems.Add("Carapace", 5, 0);
            DaoweiCape.RequiredUpgradeItems.Add("LinenThread", 15, 0);
            DaoweiCape.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiCape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiBelt = new Item("historical_heritage", "ArmorDaoweiBeltDO");
            // Consumes a SwordDaoweiJianDO, whose own 40 black-metal fittings add 8 black metal on
            // top of this recipe's 6.
            DaoweiBelt.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiBelt.RequiredItems.Add("SwordDaoweiJianDO", 1, 0);
            DaoweiBelt.RequiredItems.Add("Carapace", 10, 0);
            DaoweiBelt.RequiredItems.Add("LinenThread", 30, 0);
            DaoweiBelt.RequiredItems.Add("FittingsBlackmetalDO", 30, 0);
            DaoweiBelt.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiBelt.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            /////////////

            Item ShogunChest = new Item("historical_heritage", "ArmorShogunChestDO");
            // Shogun set at forge level 4, the highest level any recipe here asks for. Each main
            // piece takes 22 FlametalNew plus 20 flametal fittings (4 more), 26 in all.
            ShogunChest.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunChest.RequiredItems.Add("FlametalNew", 22, 0);
            ShogunChest.RequiredItems.Add("LinenThread", 20, 0);
            ShogunChest.RequiredItems.Add("ScaleHide", 4, 0);
            ShogunChest.RequiredItems.Add("FittingsFlametalDO", 20, 0);
            ShogunChest.RequiredUpgradeItems.Add("FlametalNew", 10, 0);
            ShogunChest.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            ShogunChest.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunChest.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunLegs = new Item("historical_heritage", "ArmorShogunLegsDO");
            ShogunLegs.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunLegs.RequiredItems.Add("FlametalNew", 22, 0);
            ShogunLegs.RequiredItems.Add("LinenThread", 20, 0);
            ShogunLegs.RequiredItems.Add("ScaleHide", 4, 0);
            ShogunLegs.RequiredItems.Add("FittingsFlametalDO", 20, 0);
            ShogunLegs.RequiredUpgradeItems.Add("FlametalNew", 10, 0);
            ShogunLegs.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            ShogunLegs.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunLegs.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunHelmet = new Item("historical_heritage", "ArmorShogunHelmetDO");
            ShogunHelmet.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunHelmet.RequiredItems.Add("FlametalNew", 22, 0);
            ShogunHelmet.RequiredItems.Add("LinenThread", 20, 0);
            // The helmet swaps scale hide for 2 hard antlers.
            ShogunHelmet.RequiredItems.Add("HardAntler", 2, 0);
            ShogunHelmet.RequiredItems.Add("FittingsFlametalDO", 20, 0);
            ShogunHelmet.RequiredUpgradeItems.Add("FlametalNew", 10, 0);
            ShogunHelmet.RequiredUpgradeItems.Add("LinenThread", 10, 0);
            ShogunHelmet.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunHelmet.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunCape = new Item("historical_heritage", "ArmorShogunCapeDO");
            // The cape's upgrade step costs just 1 FlametalNew beside 3 scale hides.
            ShogunCape.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunCape.RequiredItems.Add("FlametalNew", 8, 0);
            ShogunCape.RequiredItems.Add("ScaleHide", 6, 0);
            ShogunCape.RequiredItems.Add("FittingsFlametalDO", 10, 0);
            ShogunCape.RequiredUpgradeItems.Add("FlametalNew", 1, 0);
            ShogunCape.RequiredUpgradeItems.Add("ScaleHide", 3, 0);
            ShogunCape.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunCape.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunBelt = new Item("historical_heritage", "ArmorShogunBeltDO");
            // The only belt that consumes two weapons, both level 4. It needs no FlametalNew
            // itself, but the katana's 25 and the wakizashi's 15, plus 60 fittings in total (12
            // bars), bring it to 52.
            ShogunBelt.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunBelt.RequiredItems.Add("BastardShogunKatanaDO", 1, 0);
            ShogunBelt.RequiredItems.Add("SwordShogunWakizashiDO", 1, 0);
            ShogunBelt.RequiredItems.Add("LinenThread", 15, 0);
            ShogunBelt.RequiredItems.Add("FittingsFlametalDO", 30, 0);
            ShogunBelt.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunBelt.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            /////////////
///////////////////////////
// End Armour Parts
///////////////////////////

///////////////////////////
// Start Weapons
///////////////////////////
            Item DualMinerBronze = new Item("historical_heritage", "PickaxeDualMinerBronzeDO");
            // Every dual miner pickaxe needs only forge level 1, whatever its metal. The bronze
            // one costs 12 bronze plus 10 fittings (2 more bars).
            DualMinerBronze.Crafting.Add("ForgeOfAgesDO", 1);
            DualMinerBronze.RequiredItems.Add("Bronze", 12, 0);
            DualMinerBronze.RequiredItems.Add("RoundLog", 6, 0);
            DualMinerBronze.RequiredItems.Add("FittingsBronzeDO", 10, 0);
            DualMinerBronze.RequiredUpgradeItems.Add("Bronze", 6, 0);
            DualMinerBronze.RequiredUpgradeItems.Add("RoundLog", 3, 0);
            DualMinerBronze.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DualMinerBronze.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DualMinerIron = new Item("historical_heritage", "PickaxeDualMinerIronDO");
            // 24 iron plus 15 fittings (3 bars) makes 27 iron.
            DualMinerIron.Crafting.Add("ForgeOfAgesDO", 1);
            DualMinerIron.RequiredItems.Add("Iron", 24, 0);
            DualMinerIron.RequiredItems.Add("FineWood", 6, 0);
            DualMinerIron.RequiredItems.Add("FittingsIronDO", 15, 0);
            DualMinerIron.RequiredUpgradeItems.Add("Iron", 12, 0);
            DualMinerIron.RequiredUpgradeItems.Add("FineWood", 3, 0);
            DualMinerIron.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DualMinerIron.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DualMinerBlackmetal = new Item("historical_heritage", "PickaxeDualMinerBlackmetalDO");
            // 32 black metal plus 20 fittings (4 bars) makes 36.
            DualMinerBlackmetal.Crafting.Add("ForgeOfAgesDO", 1);
            DualMinerBlackmetal.RequiredItems.Add("BlackMetal", 32, 0);
            DualMinerBlackmetal.RequiredItems.Add("YggdrasilWood", 6, 0);
            DualMinerBlackmetal.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            DualMinerBlackmetal.RequiredUpgradeItems.Add("BlackMetal", 16, 0);
            DualMinerBlackmetal.RequiredUpgradeItems.Add("YggdrasilWood", 3, 0);
            DualMinerBlackmetal.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DualMinerBlackmetal.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DualMinerFlametal = new Item("historical_heritage", "PickaxeDualMinerFlametalDO");
            // 16 FlametalNew plus 15 fittings (3 bars) makes 19. It stays at level 1 while the
            // Shogun items need level 4.
            DualMinerFlametal.Crafting.Add("ForgeOfAgesDO", 1);
            DualMinerFlametal.RequiredItems.Add("FlametalNew", 16, 0);
            DualMinerFlametal.RequiredItems.Add("Blackwood", 20, 0);
            DualMinerFlametal.RequiredItems.Add("FittingsFlametalDO", 15, 0);
            DualMinerFlametal.RequiredUpgradeItems.Add("FlametalNew", 8, 0);
            DualMinerFlametal.RequiredUpgradeItems.Add("Blackwood", 10, 0);
            DualMinerFlametal.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DualMinerFlametal.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item Dynamite = new Item("historical_heritage", "BombMinerDynamiteDO");
            // Dynamite yields one per craft, unlike the plague bomb's 20.
            Dynamite.Crafting.Add("ForgeOfAgesDO", 1);
            Dynamite.RequiredItems.Add("SurtlingCore", 2, 0);
            Dynamite.RequiredItems.Add("Coal", 20, 0);
            Dynamite.RequiredItems.Add("Flint", 3, 0);
            Dynamite.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(Dynamite.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////
            Item PlagueSyringe = new Item("historical_heritage", "DaggerPlagueSyringeDO");
            // 14 iron, 12 guck and 15 iron fittings (3 bars), at forge level 1.
            PlagueSyringe.Crafting.Add("ForgeOfAgesDO", 1);
            PlagueSyringe.RequiredItems.Add("Iron", 14, 0);
            PlagueSyringe.RequiredItems.Add("Guck", 12, 0);
            PlagueSyringe.RequiredItems.Add("FittingsIronDO", 15, 0);
            PlagueSyringe.RequiredUpgradeItems.Add("Iron", 6, 0);
            PlagueSyringe.RequiredUpgradeItems.Add("Guck", 6, 0);
            PlagueSyringe.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PlagueSyringe.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PlagueCrow = new Item("historical_heritage", "SwordPlagueCrowDO");
            // 24 iron and 10 elder bark beside the fittings; the upgrade takes 10 iron and 5 bark.
            PlagueCrow.Crafting.Add("ForgeOfAgesDO", 1);
            PlagueCrow.RequiredItems.Add("Iron", 24, 0);
            PlagueCrow.RequiredItems.Add("ElderBark", 10, 0);
            PlagueCrow.RequiredItems.Add("FittingsIronDO", 15, 0);
            PlagueCrow.RequiredUpgradeItems.Add("Iron", 10, 0);
            PlagueCrow.RequiredUpgradeItems.Add("ElderBark", 5, 0);
            PlagueCrow.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PlagueCrow.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PlagueScalpel = new Item("historical_heritage", "DaggerPlagueScalpelDO");
            // Iron only, and its upgrade list has a single entry of 8 iron.
            PlagueScalpel.Crafting.Add("ForgeOfAgesDO", 1);
            PlagueScalpel.RequiredItems.Add("Iron", 18, 0);
            PlagueScalpel.RequiredItems.Add("FittingsIronDO", 15, 0);
            PlagueScalpel.RequiredUpgradeItems.Add("Iron", 8, 0);
            PlagueScalpel.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PlagueScalpel.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PlagueCleaver = new Item("historical_heritage", "AxePlagueCleaverDO");
            // Its 6 WoodResinDO come from one forge craft, leaving 4 over.
            PlagueCleaver.Crafting.Add("ForgeOfAgesDO", 1);
            PlagueCleaver.RequiredItems.Add("Iron", 22, 0);
            PlagueCleaver.RequiredItems.Add("WoodResinDO", 6, 0);
            PlagueCleaver.RequiredItems.Add("FittingsIronDO", 15, 0);
            PlagueCleaver.RequiredUpgradeItems.Add("Iron", 10, 0);
            PlagueCleaver.RequiredUpgradeItems.Add("WoodResinDO", 3, 0);
            PlagueCleaver.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PlagueCleaver.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PlagueBomb = new Item("historical_heritage", "BombPlagueDO");
            // Twenty bombs per craft of 4 ooze, 5 yellow mushrooms and 6 thistle, with no
            // forge-made input.
            PlagueBomb.Crafting.Add("ForgeOfAgesDO", 1);
            PlagueBomb.RequiredItems.Add("Ooze", 4, 0);
            PlagueBomb.RequiredItems.Add("MushroomYellow", 5, 0);
            PlagueBomb.RequiredItems.Add("Thistle", 6, 0);
            PlagueBomb.CraftAmount = 20;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PlagueBomb.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item PirateAxe = new Item("historical_heritage", "AxeSailorDO");
            // 24 iron, 15 iron fittings and 10 WoodResinDO at forge level 1.
            PirateAxe.Crafting.Add("ForgeOfAgesDO", 1);
            PirateAxe.RequiredItems.Add("Iron", 24, 0);
            PirateAxe.RequiredItems.Add("FittingsIronDO", 15, 0);
            PirateAxe.RequiredItems.Add("WoodResinDO", 10, 0);
            PirateAxe.RequiredUpgradeItems.Add("Iron", 10, 0);
            PirateAxe.RequiredUpgradeItems.Add("WoodResinDO", 5, 0);
            PirateAxe.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(PirateAxe.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item SkullSword = new Item("historical_heritage", "SwordCaptainCutlassDO");
            // Captain weapons need forge level 3 and 40 black-metal fittings (8 black metal) each,
            // while their main metals are iron and bronze.
            SkullSword.Crafting.Add("ForgeOfAgesDO", 3);
            SkullSword.RequiredItems.Add("Iron", 16, 0);
            SkullSword.RequiredItems.Add("Bronze", 10, 0);
            SkullSword.RequiredItems.Add("WoodTarDO", 8, 0);
            SkullSword.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            SkullSword.RequiredUpgradeItems.Add("Iron", 8, 0);
            SkullSword.RequiredUpgradeItems.Add("WoodTarDO", 4, 0);
            SkullSword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SkullSword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////
            
            Item SkullDirk = new Item("historical_heritage", "DaggerCaptainDirkDO");
            // Smaller stacks than the cutlass with the same 40 fittings.
            SkullDirk.Crafting.Add("ForgeOfAgesDO", 3);
            SkullDirk.RequiredItems.Add("Iron", 12, 0);
            SkullDirk.RequiredItems.Add("Bronze", 6, 0);
            SkullDirk.RequiredItems.Add("WoodTarDO", 6, 0);
            SkullDirk.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            SkullDirk.RequiredUpgradeItems.Add("Iron", 6, 0);
            SkullDirk.RequiredUpgradeItems.Add("WoodTarDO", 3, 0);
            SkullDirk.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SkullDirk.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item SkullDualSword = new Item("historical_heritage", "SwordDualCaptainCutlassDO");
            // More iron, bronze and tar-wood than the single cutlass (24, 12 and 12 against 16, 10
            // and 8), with the same 40 fittings.
            SkullDualSword.Crafting.Add("ForgeOfAgesDO", 3);
            SkullDualSword.RequiredItems.Add("Iron", 24, 0);
            SkullDualSword.RequiredItems.Add("Bronze", 12, 0);
            SkullDualSword.RequiredItems.Add("WoodTarDO", 12, 0);
            SkullDualSword.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            SkullDualSword.RequiredUpgradeItems.Add("Iron", 12, 0);
            SkullDualSword.RequiredUpgradeItems.Add("WoodTarDO", 6, 0);
            SkullDualSword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SkullDualSword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangEsoterikSword = new Item("historical_heritage", "BastardGunjangDO");
            // Gunjang weapons need forge level 2 and are built on silver and WoodResinDO.
            GunjangEsoterikSword.Crafting.Add("ForgeOfAgesDO", 2);
            GunjangEsoterikSword.RequiredItems.Add("Silver", 32, 0);
            GunjangEsoterikSword.RequiredItems.Add("WoodResinDO", 12, 0);
            GunjangEsoterikSword.RequiredItems.Add("FittingsSilverDO", 15, 0);
            GunjangEsoterikSword.RequiredUpgradeItems.Add("Silver", 12, 0);
            GunjangEsoterikSword.RequiredUpgradeItems.Add("WoodResinDO", 6, 0);
            GunjangEsoterikSword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangEsoterikSword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangSiegeCrossbow = new Item("historical_heritage", "CrossbowGunjangDO");
            GunjangSiegeCrossbow.Crafting.Add("ForgeOfAgesDO", 2);
            // The crossbow consumes a crafted Gunjang bow, so its real cost includes the
            // bow's 15 resin-wood, 10 silver and 15 fittings.
            GunjangSiegeCrossbow.RequiredItems.Add("BowGunjangDO", 1, 0);
            GunjangSiegeCrossbow.RequiredItems.Add("WoodResinDO", 30, 0);
            GunjangSiegeCrossbow.RequiredItems.Add("FittingsSilverDO", 10, 0);
            GunjangSiegeCrossbow.RequiredUpgradeItems.Add("Silver", 5, 0);
            GunjangSiegeCrossbow.RequiredUpgradeItems.Add("WoodResinDO", 15, 0);
            GunjangSiegeCrossbow.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangSiegeCrossbow.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangEsoterikBow = new Item("historical_heritage", "BowGunjangDO");
            // The bow that the crossbow above consumes. The crossbow refers to it only by the
            // string "BowGunjangDO".
            GunjangEsoterikBow.Crafting.Add("ForgeOfAgesDO", 2);
            GunjangEsoterikBow.RequiredItems.Add("WoodResinDO", 15, 0);
            GunjangEsoterikBow.RequiredItems.Add("Silver", 10, 0);
            GunjangEsoterikBow.RequiredItems.Add("FittingsSilverDO", 15, 0);
            GunjangEsoterikBow.RequiredUpgradeItems.Add("Silver", 5, 0);
            GunjangEsoterikBow.RequiredUpgradeItems.Add("WoodResinDO", 7, 0);
            GunjangEsoterikBow.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangEsoterikBow.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangEsoterikHwandoSword = new Item("historical_heritage", "SwordGunjangHwandoDO");
            // 30 silver plus 15 fittings (3 bars), 33 silver in all.
            GunjangEsoterikHwandoSword.Crafting.Add("ForgeOfAgesDO", 2);
            GunjangEsoterikHwandoSword.RequiredItems.Add("Silver", 30, 0);
            GunjangEsoterikHwandoSword.RequiredItems.Add("WoodResinDO", 8, 0);
            GunjangEsoterikHwandoSword.RequiredItems.Add("FittingsSilverDO", 15, 0);
            GunjangEsoterikHwandoSword.RequiredUpgradeItems.Add("Silver", 12, 0);
            GunjangEsoterikHwandoSword.RequiredUpgradeItems.Add("WoodResinDO", 4, 0);
            GunjangEsoterikHwandoSword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangEsoterikHwandoSword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangEsoterikSamingeomSword = new Item("historical_heritage", "SwordGunjangSamingeomDO");
            // This sword is consumed by the Gunjang belt: 26 silver plus 20 fittings (4 bars).
            GunjangEsoterikSamingeomSword.Crafting.Add("ForgeOfAgesDO", 2);
            GunjangEsoterikSamingeomSword.RequiredItems.Add("Silver", 26, 0);
            GunjangEsoterikSamingeomSword.RequiredItems.Add("WoodResinDO", 8, 0);
            GunjangEsoterikSamingeomSword.RequiredItems.Add("FittingsSilverDO", 20, 0);
            GunjangEsoterikSamingeomSword.RequiredUpgradeItems.Add("Silver", 12, 0);
            GunjangEsoterikSamingeomSword.RequiredUpgradeItems.Add("WoodResinDO", 4, 0);
            GunjangEsoterikSamingeomSword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangEsoterikSamingeomSword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item GunjangEsoterikSpear = new Item("historical_heritage", "AtgeirGunjangDO");
            // Same silver and fittings as the hwando, with 12 WoodResinDO instead of 8.
            GunjangEsoterikSpear.Crafting.Add("ForgeOfAgesDO", 2);
            GunjangEsoterikSpear.RequiredItems.Add("Silver", 30, 0);
            GunjangEsoterikSpear.RequiredItems.Add("WoodResinDO", 12, 0);
            GunjangEsoterikSpear.RequiredItems.Add("FittingsSilverDO", 15, 0);
            GunjangEsoterikSpear.RequiredUpgradeItems.Add("Silver", 12, 0);
            GunjangEsoterikSpear.RequiredUpgradeItems.Add("WoodResinDO", 6, 0);
            GunjangEsoterikSpear.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(GunjangEsoterikSpear.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item BashradAxe = new Item("historical_heritage", "AxeBashradTabarzinDO");
            // Bashrad weapons need forge level 3 and 20 black-metal fittings (4 black metal) each.
            BashradAxe.Crafting.Add("ForgeOfAgesDO", 3);
            BashradAxe.RequiredItems.Add("BlackMetal", 28, 0);
            BashradAxe.RequiredItems.Add("LinenThread", 6, 0);
            BashradAxe.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            BashradAxe.RequiredUpgradeItems.Add("BlackMetal", 12, 0);
            BashradAxe.RequiredUpgradeItems.Add("LinenThread", 3, 0);
            BashradAxe.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradAxe.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item BashradSword = new Item("historical_heritage", "SwordBashradZanfarDO");
            BashradSword.Crafting.Add("ForgeOfAgesDO", 3);
            BashradSword.RequiredItems.Add("BlackMetal", 24, 0);
            // The sword adds 4 rubies and lox pelts.
            BashradSword.RequiredItems.Add("LoxPelt", 4, 0);
            BashradSword.RequiredItems.Add("Ruby", 4, 0);
            BashradSword.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            BashradSword.RequiredUpgradeItems.Add("BlackMetal", 11, 0);
            BashradSword.RequiredUpgradeItems.Add("LoxPelt", 2, 0);
            BashradSword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradSword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item BashradDualSword = new Item("historical_heritage", "SwordDualBashradDO");
            // The dual sword, which the Bashrad belt consumes: 36 black metal plus 4 for fittings
            // makes 40.
            BashradDualSword.Crafting.Add("ForgeOfAgesDO", 3);
            BashradDualSword.RequiredItems.Add("BlackMetal", 36, 0);
            BashradDualSword.RequiredItems.Add("WoodTarDO", 8, 0);
            BashradDualSword.RequiredItems.Add("LinenThread", 10, 0);
            BashradDualSword.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            BashradDualSword.RequiredUpgradeItems.Add("BlackMetal", 14, 0);
            BashradDualSword.RequiredUpgradeItems.Add("LinenThread", 5, 0);
            BashradDualSword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradDualSword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item BashradKnife = new Item("historical_heritage", "DaggerBashradDO");
            // 16 black metal, tar-wood and linen, with an upgrade list of 7 black metal and 3
            // linen.
            BashradKnife.Crafting.Add("ForgeOfAgesDO", 3);
            BashradKnife.RequiredItems.Add("BlackMetal", 16, 0);
            BashradKnife.RequiredItems.Add("WoodTarDO", 6, 0);
            BashradKnife.RequiredItems.Add("LinenThread", 6, 0);
            BashradKnife.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            BashradKnife.RequiredUpgradeItems.Add("BlackMetal", 7, 0);
            BashradKnife.RequiredUpgradeItems.Add("LinenThread", 3, 0);
            BashradKnife.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradKnife.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////
            
            Item BashradDualKnife = new Item("historical_heritage", "DaggerDualBashradDO");
            // The dual dagger uses 28 black metal against the single dagger's 16.
            BashradDualKnife.Crafting.Add("ForgeOfAgesDO", 3);
            BashradDualKnife.RequiredItems.Add("BlackMetal", 28, 0);
            BashradDualKnife.RequiredItems.Add("WoodTarDO", 8, 0);
            BashradDualKnife.RequiredItems.Add("LinenThread", 8, 0);
            BashradDualKnife.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            BashradDualKnife.RequiredUpgradeItems.Add("BlackMetal", 12, 0);
            BashradDualKnife.RequiredUpgradeItems.Add("LinenThread", 4, 0);
            BashradDualKnife.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradDualKnife.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item BashradSquareShield = new Item("historical_heritage", "ShieldBashradDO");
            // The plain shield needs only black metal and fittings, and its upgrade list has one
            // entry.
            BashradSquareShield.Crafting.Add("ForgeOfAgesDO", 3);
            BashradSquareShield.RequiredItems.Add("BlackMetal", 20, 0);
            BashradSquareShield.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            BashradSquareShield.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
            BashradSquareShield.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradSquareShield.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item BashradSquareDaggerShield = new Item("historical_heritage", "ShieldDaggerBashradDO");
            // Adds tar-wood and lox pelts to the black metal.
            BashradSquareDaggerShield.Crafting.Add("ForgeOfAgesDO", 3);
            BashradSquareDaggerShield.RequiredItems.Add("BlackMetal", 16, 0);
            BashradSquareDaggerShield.RequiredItems.Add("WoodTarDO", 6, 0);
            BashradSquareDaggerShield.RequiredItems.Add("LoxPelt", 4, 0);
            BashradSquareDaggerShield.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            BashradSquareDaggerShield.RequiredUpgradeItems.Add("BlackMetal", 7, 0);
            BashradSquareDaggerShield.RequiredUpgradeItems.Add("LoxPelt", 2, 0);
            BashradSquareDaggerShield.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BashradSquareDaggerShield.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CrusaderSword = new Item("historical_heritage", "SwordCrusaderDO");
            // This sword is consumed by the Crusader belt: 22 black metal plus 4 for fittings.
            CrusaderSword.Crafting.Add("ForgeOfAgesDO", 3);
            CrusaderSword.RequiredItems.Add("BlackMetal", 22, 0);
            CrusaderSword.RequiredItems.Add("WoodTarDO", 2, 0);
            CrusaderSword.RequiredItems.Add("LoxPelt", 4, 0);
            CrusaderSword.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            CrusaderSword.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
            CrusaderSword.RequiredUpgradeItems.Add("WoodTarDO", 1, 0);
            CrusaderSword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CrusaderSword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CrusaderMaceBec = new Item("historical_heritage", "MaceCrusaderBecDO");
            // 20 black metal, 4 tar-wood and 6 linen at forge level 3.
            CrusaderMaceBec.Crafting.Add("ForgeOfAgesDO", 3);
            CrusaderMaceBec.RequiredItems.Add("BlackMetal", 20, 0);
            CrusaderMaceBec.RequiredItems.Add("WoodTarDO", 4, 0);
            CrusaderMaceBec.RequiredItems.Add("LinenThread", 6, 0);
            CrusaderMaceBec.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            CrusaderMaceBec.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
            CrusaderMaceBec.RequiredUpgradeItems.Add("WoodTarDO", 2, 0);
            CrusaderMaceBec.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CrusaderMaceBec.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CrusaderMaceMor = new Item("historical_heritage", "MaceCrusaderMorgensternDO");
            // Replaces linen with 6 needles.
            CrusaderMaceMor.Crafting.Add("ForgeOfAgesDO", 3);
            CrusaderMaceMor.RequiredItems.Add("BlackMetal", 20, 0);
            CrusaderMaceMor.RequiredItems.Add("WoodTarDO", 4, 0);
            CrusaderMaceMor.RequiredItems.Add("Needle", 6, 0);
            CrusaderMaceMor.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            CrusaderMaceMor.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
            CrusaderMaceMor.RequiredUpgradeItems.Add("WoodTarDO", 2, 0);
            CrusaderMaceMor.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CrusaderMaceMor.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item CrusaderHalberd = new Item("historical_heritage", "AtgeirCrusaderHalberdDO");
            // The halberd takes 34 black metal and 10 tar-wood.
            CrusaderHalberd.Crafting.Add("ForgeOfAgesDO", 3);
            CrusaderHalberd.RequiredItems.Add("BlackMetal", 34, 0);
            CrusaderHalberd.RequiredItems.Add("WoodTarDO", 10, 0);
            CrusaderHalberd.RequiredItems.Add("LinenThread", 6, 0);
            CrusaderHalberd.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            CrusaderHalberd.RequiredUpgradeItems.Add("BlackMetal", 14, 0);
            CrusaderHalberd.RequiredUpgradeItems.Add("WoodTarDO", 5, 0);
            CrusaderHalberd.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CrusaderHalberd.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item EsoterikGreatsword = new Item("historical_heritage", "BastardCrusaderDO");
            // 32 black metal, 4 tar-wood and 6 lox pelts.
            EsoterikGreatsword.Crafting.Add("ForgeOfAgesDO", 3);
            EsoterikGreatsword.RequiredItems.Add("BlackMetal", 32, 0);
            EsoterikGreatsword.RequiredItems.Add("WoodTarDO", 4, 0);
            EsoterikGreatsword.RequiredItems.Add("LoxPelt", 6, 0);
            EsoterikGreatsword.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            EsoterikGreatsword.RequiredUpgradeItems.Add("BlackMetal", 14, 0);
            EsoterikGreatsword.RequiredUpgradeItems.Add("WoodTarDO", 2, 0);
            EsoterikGreatsword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(EsoterikGreatsword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item EsoterikBattleAxe = new Item("historical_heritage", "BattleAxeCrusaderDO");
            // Same black metal as the halberd, with 8 tar-wood.
            EsoterikBattleAxe.Crafting.Add("ForgeOfAgesDO", 3);
            EsoterikBattleAxe.RequiredItems.Add("BlackMetal", 34, 0);
            EsoterikBattleAxe.RequiredItems.Add("WoodTarDO", 8, 0);
            EsoterikBattleAxe.RequiredItems.Add("LinenThread", 6, 0);
            EsoterikBattleAxe.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            EsoterikBattleAxe.RequiredUpgradeItems.Add("BlackMetal", 14, 0);
            EsoterikBattleAxe.RequiredUpgradeItems.Add("WoodTarDO", 4, 0);
            EsoterikBattleAxe.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(EsoterikBattleAxe.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item EsoterikAxe = new Item("historical_heritage", "AxeCrusaderDO");
            // 22 black metal, 6 tar-wood and 6 linen.
            EsoterikAxe.Crafting.Add("ForgeOfAgesDO", 3);
            EsoterikAxe.RequiredItems.Add("BlackMetal", 22, 0);
            EsoterikAxe.RequiredItems.Add("WoodTarDO", 6, 0);
            EsoterikAxe.RequiredItems.Add("LinenThread", 6, 0);
            EsoterikAxe.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            EsoterikAxe.RequiredUpgradeItems.Add("BlackMetal", 12, 0);
            EsoterikAxe.RequiredUpgradeItems.Add("WoodTarDO", 3, 0);
            EsoterikAxe.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(EsoterikAxe.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item EsoterikKnife = new Item("historical_heritage", "DaggerCrusaderDO");
            // 14 black metal with tar-wood and lox pelts at forge level 3.
            EsoterikKnife.Crafting.Add("ForgeOfAgesDO", 3);
            EsoterikKnife.RequiredItems.Add("BlackMetal", 14, 0);
            EsoterikKnife.RequiredItems.Add("WoodTarDO", 6, 0);
            EsoterikKnife.RequiredItems.Add("LoxPelt", 6, 0);
            EsoterikKnife.RequiredItems.Add("FittingsBlackmetalDO", 20, 0);
            EsoterikKnife.RequiredUpgradeItems.Add("BlackMetal", 7, 0);
            EsoterikKnife.RequiredUpgradeItems.Add("LinenThread", 4, 0);
            EsoterikKnife.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(EsoterikKnife.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item EsoterikShield = new Item("historical_heritage", "ShieldTowerCrusaderDO");
            // The tower shield takes FittingsIronDO rather than black-metal fittings: 15 iron
            // fittings cost 3 iron.
            EsoterikShield.Crafting.Add("ForgeOfAgesDO", 3);
            EsoterikShield.RequiredItems.Add("BlackMetal", 16, 0);
            EsoterikShield.RequiredItems.Add("WoodTarDO", 10, 0);
            EsoterikShield.RequiredItems.Add("LoxPelt", 3, 0);
            EsoterikShield.RequiredItems.Add("FittingsIronDO", 15, 0);
            EsoterikShield.RequiredUpgradeItems.Add("BlackMetal", 8, 0);
            EsoterikShield.RequiredUpgradeItems.Add("WoodTarDO", 5, 0);
            EsoterikShield.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(EsoterikShield.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiSword = new Item("historical_heritage", "SwordDaoweiJianDO");
            // Daowei weapons need forge level 3 and use iron and Yggdrasil wood with 40
            // black-metal fittings (8 black metal) each. This sword is consumed by the Daowei
            // belt.
            DaoweiSword.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiSword.RequiredItems.Add("Iron", 16, 0);
            DaoweiSword.RequiredItems.Add("YggdrasilWood", 8, 0);
            DaoweiSword.RequiredItems.Add("ScaleHide", 3, 0);
            DaoweiSword.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            DaoweiSword.RequiredUpgradeItems.Add("Iron", 8, 0);
            DaoweiSword.RequiredUpgradeItems.Add("YggdrasilWood", 4, 0);
            DaoweiSword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiSword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiSpear = new Item("historical_heritage", "AtgeirDaoweiGuandaoDO");
            // Scale hide plus the most Yggdrasil wood among the spears' inputs, 12.
            DaoweiSpear.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiSpear.RequiredItems.Add("Iron", 14, 0);
            DaoweiSpear.RequiredItems.Add("YggdrasilWood", 12, 0);
            DaoweiSpear.RequiredItems.Add("ScaleHide", 3, 0);
            DaoweiSpear.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            DaoweiSpear.RequiredUpgradeItems.Add("Iron", 7, 0);
            DaoweiSpear.RequiredUpgradeItems.Add("YggdrasilWood", 6, 0);
            DaoweiSpear.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiSpear.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiHalberd = new Item("historical_heritage", "AtgeirDaoweiHalberdDO");
            // The halberd swaps scale hide for 6 bronze.
            DaoweiHalberd.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiHalberd.RequiredItems.Add("Iron", 14, 0);
            DaoweiHalberd.RequiredItems.Add("YggdrasilWood", 15, 0);
            DaoweiHalberd.RequiredItems.Add("Bronze", 6, 0);
            DaoweiHalberd.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            DaoweiHalberd.RequiredUpgradeItems.Add("Iron", 7, 0);
            DaoweiHalberd.RequiredUpgradeItems.Add("YggdrasilWood", 5, 0);
            DaoweiHalberd.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiHalberd.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiGreatsword = new Item("historical_heritage", "BastardDaoweiDO");
            // The largest iron stack of the Daowei set, 32, shared with the battle axe.
            DaoweiGreatsword.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiGreatsword.RequiredItems.Add("Iron", 32, 0);
            DaoweiGreatsword.RequiredItems.Add("YggdrasilWood", 15, 0);
            DaoweiGreatsword.RequiredItems.Add("ScaleHide", 4, 0);
            DaoweiGreatsword.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            DaoweiGreatsword.RequiredUpgradeItems.Add("Iron", 16, 0);
            DaoweiGreatsword.RequiredUpgradeItems.Add("YggdrasilWood", 5, 0);
            DaoweiGreatsword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiGreatsword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiBattleaxe = new Item("historical_heritage", "BattleAxeDaoweiDO");
            // The same costs as the greatsword.
            DaoweiBattleaxe.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiBattleaxe.RequiredItems.Add("Iron", 32, 0);
            DaoweiBattleaxe.RequiredItems.Add("YggdrasilWood", 15, 0);
            DaoweiBattleaxe.RequiredItems.Add("ScaleHide", 4, 0);
            DaoweiBattleaxe.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            DaoweiBattleaxe.RequiredUpgradeItems.Add("Iron", 16, 0);
            DaoweiBattleaxe.RequiredUpgradeItems.Add("YggdrasilWood", 5, 0);
            DaoweiBattleaxe.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiBattleaxe.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiMace = new Item("historical_heritage", "MaceDaoweiDO");
            // The mace uses 6 carapace in place of scale hide.
            DaoweiMace.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiMace.RequiredItems.Add("Iron", 16, 0);
            DaoweiMace.RequiredItems.Add("YggdrasilWood", 8, 0);
            DaoweiMace.RequiredItems.Add("Carapace", 6, 0);
            DaoweiMace.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            DaoweiMace.RequiredUpgradeItems.Add("Iron", 8, 0);
            DaoweiMace.RequiredUpgradeItems.Add("YggdrasilWood", 4, 0);
            DaoweiMace.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiMace.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiDualMace = new Item("historical_heritage", "MaceDualDaoweiDO");
            // The dual mace uses 1.5 times the single mace's iron, wood and carapace.
            DaoweiDualMace.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiDualMace.RequiredItems.Add("Iron", 24, 0);
            DaoweiDualMace.RequiredItems.Add("YggdrasilWood", 12, 0);
            DaoweiDualMace.RequiredItems.Add("Carapace", 9, 0);
            DaoweiDualMace.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            DaoweiDualMace.RequiredUpgradeItems.Add("Iron", 12, 0);
            DaoweiDualMace.RequiredUpgradeItems.Add("YggdrasilWood", 6, 0);
            DaoweiDualMace.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiDualMace.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item DaoweiShield = new Item("historical_heritage", "ShieldDaoweiDO");
            // The shield needs no iron: carapace, Yggdrasil wood and fittings only.
            DaoweiShield.Crafting.Add("ForgeOfAgesDO", 3);
            DaoweiShield.RequiredItems.Add("Carapace", 8, 0);
            DaoweiShield.RequiredItems.Add("YggdrasilWood", 12, 0);
            DaoweiShield.RequiredItems.Add("FittingsBlackmetalDO", 40, 0);
            DaoweiShield.RequiredUpgradeItems.Add("Carapace", 4, 0);
            DaoweiShield.RequiredUpgradeItems.Add("YggdrasilWood", 6, 0);
            DaoweiShield.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaoweiShield.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunDualSword = new Item("historical_heritage", "SwordDualShogunDaishoDO");
            // Shogun weapons need forge level 4 and 15 flametal fittings (3 flametal) each, with
            // ask hide. The dual sword takes 35 FlametalNew.
            ShogunDualSword.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunDualSword.RequiredItems.Add("FlametalNew", 35, 0);
            ShogunDualSword.RequiredItems.Add("WoodTarDO", 8, 0);
            ShogunDualSword.RequiredItems.Add("AskHide", 6, 0);
            ShogunDualSword.RequiredItems.Add("FittingsFlametalDO", 15, 0);
            ShogunDualSword.RequiredUpgradeItems.Add("FlametalNew", 10, 0);
            ShogunDualSword.RequiredUpgradeItems.Add("AskHide", 3, 0);
            ShogunDualSword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunDualSword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunGreatsword = new Item("historical_heritage", "BastardShogunKatanaDO");
            // The katana consumed by the Shogun belt: 25 FlametalNew plus 3 for fittings.
            ShogunGreatsword.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunGreatsword.RequiredItems.Add("FlametalNew", 25, 0);
            ShogunGreatsword.RequiredItems.Add("WoodTarDO", 6, 0);
            ShogunGreatsword.RequiredItems.Add("AskHide", 4, 0);
            ShogunGreatsword.RequiredItems.Add("FittingsFlametalDO", 15, 0);
            ShogunGreatsword.RequiredUpgradeItems.Add("FlametalNew", 10, 0);
            ShogunGreatsword.RequiredUpgradeItems.Add("AskHide", 2, 0);
            ShogunGreatsword.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunGreatsword.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunHalberd = new Item("historical_heritage", "AtgeirShogunNaginataDO");
            // 15 FlametalNew and 10 tar-wood.
            ShogunHalberd.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunHalberd.RequiredItems.Add("FlametalNew", 15, 0);
            ShogunHalberd.RequiredItems.Add("WoodTarDO", 10, 0);
            ShogunHalberd.RequiredItems.Add("AskHide", 4, 0);
            ShogunHalberd.RequiredItems.Add("FittingsFlametalDO", 15, 0);
            ShogunHalberd.RequiredUpgradeItems.Add("FlametalNew", 10, 0);
            ShogunHalberd.RequiredUpgradeItems.Add("AskHide", 2, 0);
            ShogunHalberd.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunHalberd.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunBattleMace = new Item("historical_heritage", "BattleMaceShogunKanaboDO");
            // The kanabo leans on wood, with 16 tar-wood and only 10 FlametalNew.
            ShogunBattleMace.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunBattleMace.RequiredItems.Add("FlametalNew", 10, 0);
            ShogunBattleMace.RequiredItems.Add("WoodTarDO", 16, 0);
            ShogunBattleMace.RequiredItems.Add("AskHide", 4, 0);
            ShogunBattleMace.RequiredItems.Add("FittingsFlametalDO", 15, 0);
            ShogunBattleMace.RequiredUpgradeItems.Add("FlametalNew", 5, 0);
            ShogunBattleMace.RequiredUpgradeItems.Add("WoodTarDO", 8, 0);
            ShogunBattleMace.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunBattleMace.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            /////////////

            Item ShogunBow = new Item("historical_heritage", "BowShogunYumiDO");
            // The bow's upgrade list takes tar-wood instead of ask hide.
            ShogunBow.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunBow.RequiredItems.Add("FlametalNew", 15, 0);
            ShogunBow.RequiredItems.Add("WoodTarDO", 10, 0);
            ShogunBow.RequiredItems.Add("AskHide", 4, 0);
            ShogunBow.RequiredItems.Add("FittingsFlametalDO", 15, 0);
            ShogunBow.RequiredUpgradeItems.Add("FlametalNew", 7, 0);
            ShogunBow.RequiredUpgradeItems.Add("WoodTarDO", 5, 0);
            ShogunBow.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunBow.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunWakizashi = new Item("historical_heritage", "SwordShogunWakizashiDO");
            // The wakizashi also consumed by the Shogun belt: 15 FlametalNew plus 3 for fittings.
            ShogunWakizashi.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunWakizashi.RequiredItems.Add("FlametalNew", 15, 0);
            ShogunWakizashi.RequiredItems.Add("WoodTarDO", 4, 0);
            ShogunWakizashi.RequiredItems.Add("AskHide", 4, 0);
            ShogunWakizashi.RequiredItems.Add("FittingsFlametalDO", 15, 0);
            ShogunWakizashi.RequiredUpgradeItems.Add("FlametalNew", 7, 0);
            ShogunWakizashi.RequiredUpgradeItems.Add("AskHide", 2, 0);
            ShogunWakizashi.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunWakizashi.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunTanto = new Item("historical_heritage", "DaggerShogunTantoDO");
            // The smallest Shogun blade: 10 FlametalNew and 4 tar-wood.
            ShogunTanto.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunTanto.RequiredItems.Add("FlametalNew", 10, 0);
            ShogunTanto.RequiredItems.Add("WoodTarDO", 4, 0);
            ShogunTanto.RequiredItems.Add("AskHide", 4, 0);
            ShogunTanto.RequiredItems.Add("FittingsFlametalDO", 15, 0);
            ShogunTanto.RequiredUpgradeItems.Add("FlametalNew", 5, 0);
            ShogunTanto.RequiredUpgradeItems.Add("AskHide", 2, 0);
            ShogunTanto.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunTanto.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunSpear = new Item("historical_heritage", "AtgeirShogunYariDO");
            // Same costs as the naginata.
            ShogunSpear.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunSpear.RequiredItems.Add("FlametalNew", 15, 0);
            ShogunSpear.RequiredItems.Add("WoodTarDO", 10, 0);
            ShogunSpear.RequiredItems.Add("AskHide", 4, 0);
            ShogunSpear.RequiredItems.Add("FittingsFlametalDO", 15, 0);
            ShogunSpear.RequiredUpgradeItems.Add("FlametalNew", 7, 0);
            ShogunSpear.RequiredUpgradeItems.Add("AskHide", 2, 0);
            ShogunSpear.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunSpear.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////

            Item ShogunNagamaki = new Item("historical_heritage", "BastardShogunNagamakiDO");
            // Same costs as the dual sword, 35 FlametalNew and 6 ask hide.
            ShogunNagamaki.Crafting.Add("ForgeOfAgesDO", 4);
            ShogunNagamaki.RequiredItems.Add("FlametalNew", 35, 0);
            ShogunNagamaki.RequiredItems.Add("WoodTarDO", 8, 0);
            ShogunNagamaki.RequiredItems.Add("AskHide", 6, 0);
            ShogunNagamaki.RequiredItems.Add("FittingsFlametalDO", 15, 0);
            ShogunNagamaki.RequiredUpgradeItems.Add("FlametalNew", 10, 0);
            ShogunNagamaki.RequiredUpgradeItems.Add("AskHide", 3, 0);
            ShogunNagamaki.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShogunNagamaki.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
            //////////
///////////////////////////
// End Weapons
///////////////////////////

            ShipUpgradeConsole.Register();
            // A dedicated belt slot is added only when the extended-inventory plugin is loaded.
            // Otherwise nothing is registered and the log notes the fallback.
            if (AzuExtendedPlayerInventory.API.IsLoaded())
            {
                // "$belt_DO" is a localization token for the slot label. The getter returns the
                // equipped belt and IsBeltItem decides which items the slot accepts. The returned
                // bool reports whether the slot was added.
                bool added = AzuExtendedPlayerInventory.API.AddSlot(
                    "$belt_DO",
                    GetEquippedBeltSlotItem,
                    IsBeltItem,
                    -1);

                Historical_HeritageLogger.LogInfo($"[Belt] AzuExtendedPlayerInventory detected. Belt slot added: {added}");
            }
            else
            {
                // No slot is created in this branch; the message names the Utility slot as where
                // belts go instead.
                Historical_HeritageLogger.LogInfo("[Belt] AzuExtendedPlayerInventory not detected. Falling back to Utility slot.");
            }

            // Patches every Harmony-annotated class in this assembly. It runs after the config,
            // sprite tables and registrations above, so patched code that runs from here on finds
            // them set.
            _harmony.PatchAll(Assembly.GetExecutingAssembly());
            // Started last, so no watcher exists during the earlier steps, and file edits made
            // then trigger no reload mid-Awake.
            SetupWatcher();
        }
        /// <summary>
        /// Writes the current values back to the .cfg when the plugin object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            Config.Save();
        }

        /// <summary>
        /// Watches only the plugin's own file in BepInEx's config folder. Changed, Created and
        /// Renamed all lead to the same reload, which covers editors that save by writing a
        /// temporary file and renaming it. SynchronizingObject routes the events through BepInEx's
        /// main-thread helper, so the handler may touch Unity objects.
        /// </summary>
        private void SetupWatcher()
        {
            FileSystemWatcher watcher = _configWatcher = new(BepInEx.Paths.ConfigPath, ConfigFileName);
            watcher.Changed += ReadConfigValues;
            watcher.Created += ReadConfigValues;
            watcher.Renamed += ReadConfigValues;
            watcher.IncludeSubdirectories = true;
            watcher.SynchronizingObject = ThreadingHelper.SynchronizingObject;
            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Reloads the file and reapplies only the toggles that push values into other classes. The
        /// cannon-owner setting needs nothing here because its delegate reads the live value, and
        /// generated configs keep their startup value.
        /// </summary>
        private void ReadConfigValues(object sender, FileSystemEventArgs e)
        {
            // Events can arrive while the file is briefly absent, for example mid-rename; those
            // are ignored until it exists again.
            if (!File.Exists(ConfigFileFullPath)) return;
            try
            {
                Historical_HeritageLogger.LogDebug($"ReadConfigValues called");
                // Re-reads every entry bound to this ConfigFile, including the water container
                // entries bound through it.
                Config.Reload();

                ShipUpgradeRemoveButton.RemoveFeatureEnabled = _enableUpgradeRemoval.Value == Toggle.On;
                RefreshRemoveButtonsInScene();

                RandomSpeakShip.SetParrotEnabled(_enableShipParrot.Value == Toggle.On);
                RandomSpeakShip.SetAnnouncerEnabled(_enableShipAnnouncer.Value == Toggle.On);


            }
            catch
            {
                // Any exception from the reload or the reapply ends here. These two fixed lines
                // are logged in its place, so the exception's own message does not appear.
                Historical_HeritageLogger.LogError($"There was an issue loading your {ConfigFileName}");
                Historical_HeritageLogger.LogError("Please check your config entries for spelling and format!");
            }
        }

        /// <summary>
        /// Getter handed to the belt slot. It returns the first equipped item that IsBeltItem
        /// accepts, or null when the player is null or wears no belt.
        /// </summary>
        [CanBeNull]
        private static ItemDrop.ItemData GetEquippedBeltSlotItem(Player player)
        {
            if (player == null)
                return null;

            // FirstOrDefault stops at the first match, so with two belt items equipped, the one
            // earlier in the equipped list is returned.
            return player
                .GetInventory()
                .GetEquippedItems()
                .FirstOrDefault(IsBeltItem);
        }

        /// <summary>
        /// Callback given to ConfigVersionManager to run after a reset. It logs and changes no
        /// values itself.
        /// </summary>
        private void ApplyAllConfigValuesAfterReset()
        {
            Historical_HeritageLogger.LogInfo("[ConfigVersionManager] Config reset applied.");
        }

        /// <summary>
        /// Optional hints that a configuration manager reads by reflection when an instance is
        /// placed in a ConfigDescription's tags. [UsedImplicitly] tells JetBrains analysis that the
        /// members are read that way. A null field means that hint is not given.
        /// </summary>
        [UsedImplicitly]
        internal class ConfigurationManagerAttributes
        {
            [UsedImplicitly] public int? Order = null!;
            [UsedImplicitly] public bool? Browsable = null!;
            [UsedImplicitly] public string? Category = null!;
            /// <summary>
            /// A delegate that draws the entry's control in place of the default one.
            /// </summary>
            [UsedImplicitly] public Action<ConfigEntryBase>? CustomDrawer = null!;
        }

        /// <summary>
        /// Identifies belts by the drop prefab's name, using ordinal, case-sensitive string
        /// equality; a null item or one without a drop prefab is not a belt. The nine names are the
        /// nine belt items registered in Awake, so renaming or adding a belt prefab needs a
        /// matching change here.
        /// </summary>
        [CanBeNull]
        private static bool IsBeltItem([CanBeNull] ItemDrop.ItemData item)
        {
            if (item == null || item.m_dropPrefab == null)
                return false;

            // The prefab name, not the displayed item name, so localization does not affect
            // matching.
            string name = item.m_dropPrefab.name;

            return name == "ArmorMinerBeltDO"
                   || name == "ArmorPlagueBeltDO"
                   || name == "ArmorSailorBeltDO"
                   || name == "ArmorGunjangBeltDO"
                   || name == "ArmorBashradBeltDO"
                   || name == "ArmorCrusaderBeltDO"
                   || name == "ArmorDaoweiBeltDO"
                   || name == "ArmorCaptainBeltDO"
                   || name == "ArmorShogunBeltDO";
        }

        /// <summary>
        /// Shows or hides every ShipUpgradeRemoveButton object to match the removal toggle. Turning
        /// the feature off therefore hides buttons that already exist, not only the static flag.
        /// </summary>
        private static void RefreshRemoveButtonsInScene()
        {
            // Read once up front, so every button in one pass gets the same value.
            bool enabled = _enableUpgradeRemoval.Value == Toggle.On;

            try
            {
                // FindObjectsOfTypeAll also returns inactive objects. A plain find would miss the
                // buttons this method hid earlier, so turning the feature back on could not show
                // them again.
                var buttons = Resources.FindObjectsOfTypeAll<ShipUpgradeRemoveButton>();
                if (buttons == null) return;

                for (int i = 0; i < buttons.Length; i++)
                {
                    var b = buttons[i];
                    // Unity's == treats a destroyed component as null, so buttons destroyed since
                    // the search are skipped.
                    if (b == null) continue;

                    var go = b.gameObject;
                    if (go == null) continue;

                    // SetActive is called only on a mismatch, so an unchanged toggle causes no
                    // enable or disable callbacks on the buttons.
                    if (go.activeSelf != enabled)
                        go.SetActive(enabled);
                }
            }
            catch (Exception ex)
            {
                // Defensive: avoid breaking config changes if something is in a weird state during boot/teardown.
                Historical_HeritageLogger.LogWarning($"[ShipUpgrades] RefreshRemoveButtonsInScene failed: {ex}");
            }
        }

        #region ConfigOptions

        /// <summary>
        /// Binds an entry, registers it with ConfigSync and records whether the server's value
        /// should apply. The description gets a suffix showing that state: with synchronizedSetting
        /// true, "If on, ..." becomes "If on, ... [Synced with Server]". Acceptable values and tags
        /// are carried over unchanged.
        /// </summary>
        private ConfigEntry<T> config<[CanBeNull] T>(string group, string name, T value, ConfigDescription description,
            bool synchronizedSetting = true)
        {
            ConfigDescription extendedDescription =
                new(
                    description.Description +
                    (synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"),
                    description.AcceptableValues, description.Tags);
            ConfigEntry<T> configEntry = Config.Bind(group, name, value, extendedDescription);

            // Every entry made here is added to ConfigSync, even an unsynced one;
            // SynchronizedConfig is what decides whether the server value replaces the local one.
            SyncedConfigEntry<T> syncedConfigEntry = ConfigSync.AddConfigEntry(configEntry);
            syncedConfigEntry.SynchronizedConfig = synchronizedSetting;

            return configEntry;
        }

        /// <summary>
        /// String overload that wraps the text in a ConfigDescription. Each config() call in Awake
        /// passes a string, so every one of them goes through here first.
        /// </summary>
        private ConfigEntry<T> config<[CanBeNull] T>(string group, string name, T value, string description,
            bool synchronizedSetting = true)
        {
            return config(group, name, value, new ConfigDescription(description), synchronizedSetting);
        }

        #endregion
    }
}
