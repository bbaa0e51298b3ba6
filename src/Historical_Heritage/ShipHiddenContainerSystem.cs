/*
 * Adds a hidden-container layer to the ShipGalleonDO ship prefab once the game's ZNetScene wakes
 * up. A Harmony postfix calls ApplyToPrefab a single time; it puts a ShipHiddenContainerRoot on
 * the prefab, hands it the full StorageDefs table and puts an access point on each visual chest
 * found by hierarchy path. At runtime each access point supplies hover text and, on use, passes
 * its StorageDef, the player and its own transform to the root found among its parents. Lookups by
 * slot, prefab name or visual leaf name all scan the same static table, and logging goes through a
 * shared per-key cooldown.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace Historical_Heritage
{
    [HarmonyLib.HarmonyPatch(typeof(ZNetScene), "Awake")]
    internal static class ShipHiddenContainer_ZNetScene_Awake_Patch
    {
        /// <summary>
        /// Static, so setup runs on the first ZNetScene.Awake of the process only; a later Awake of
        /// another scene instance is ignored.
        /// </summary>
        private static bool _applied;

        private static void Postfix(ZNetScene __instance)
        {
            if (_applied)
                return;

            _applied = true;
            ShipHiddenContainerSystem.ApplyToPrefab(__instance);
        }
    }

    internal static class ShipHiddenContainerSystem
    {
        /// <summary>
        /// One chest on the ship: its slot number, where its visual sits under the prefab, which
        /// hidden prefab backs it, a key and a localization token for its hover name.
        /// </summary>
        internal readonly struct StorageDef
        {
            public readonly int Slot;
            public readonly string VisualPath;
            public readonly string HiddenPrefabName;
            public readonly string LinkKey;
            public readonly string DisplayName;

            public StorageDef(
                int slot,
                string visualPath,
                string hiddenPrefabName,
                string linkKey,
                string displayName
            )
            {
                Slot = slot;
                VisualPath = visualPath;
                HiddenPrefabName = hiddenPrefabName;
                LinkKey = linkKey;
                DisplayName = displayName;
            }
        }

        private const string ShipPrefabName = "ShipGalleonDO";

        /// <summary>
        /// Last Time.time per "area::antiSpamKey" pair, shared by Log and LogError through CanLog.
        /// </summary>
        private static readonly Dictionary<string, float> LastLogTimes =
            new Dictionary<string, float>();

        // Když budeš chtít ladit stavění, změň na true.
        private const bool EnableLogs = false;

        // Extra zprávy navíc. Teď nechávám false, aby v logu zbyly jen důležité.
        private const bool EnableVerboseLogs = false;

        /// <summary>
        /// Seconds a keyed message stays suppressed after being written.
        /// </summary>
        private const float DefaultLogCooldown = 3f;

        // Důležité:
        // VisualPath MUSÍ zůstat kompatibilní se starým savem.
        // Tohle jsou hierarchy cesty u ShipGalleonDO.
        private static readonly StorageDef[] StorageDefs =
        {
            new StorageDef(
                slot: 1,
                visualPath: "Interactive/Containers/ContainerLarge_1",
                hiddenPrefabName: "ShipContainerHiddenLargeDO",
                linkKey: "galleon_container_large_1",
                displayName: "$piece_chestwood"
            ),
            new StorageDef(
                slot: 2,
                visualPath: "Interactive/Containers/ContainerLarge_2",
                hiddenPrefabName: "ShipContainerHiddenLargeDO",
                linkKey: "galleon_container_large_2",
                displayName: "$piece_chestwood"
            ),
            new StorageDef(
                slot: 3,
                visualPath: "Interactive/Containers/ContainerMedium_1",
                hiddenPrefabName: "ShipContainerHiddenMediumDO",
                linkKey: "galleon_container_medium_1",
                displayName: "$piece_chestwood"
            ),
            new StorageDef(
                slot: 4,
                visualPath: "Interactive/Containers/ContainerMedium_2",
                hiddenPrefabName: "ShipContainerHiddenMediumDO",
                linkKey: "galleon_container_medium_2",
                displayName: "$piece_chestwood"
            ),
            new StorageDef(
                slot: 5,
                visualPath: "Interactive/Containers/ContainerSmall_1",
                hiddenPrefabName: "ShipContainerHiddenSmallDO",
                linkKey: "galleon_container_small_1",
                displayName: "$piece_chestwood"
            ),
            new StorageDef(
                slot: 6,
                visualPath: "Interactive/Containers/ContainerSmall_2",
                hiddenPrefabName: "ShipContainerHiddenSmallDO",
                linkKey: "galleon_container_small_2",
                displayName: "$piece_chestwood"
            ),
        };

        /// <summary>
        /// Returns the shared array itself, not a copy, so writing an element into it changes what
        /// every lookup in this class sees.
        /// </summary>
        internal static StorageDef[] GetStorageDefs()
        {
            return StorageDefs;
        }

        /// <summary>
        /// Linear search; slots 1 to 6 are unique in the table, so the first hit is the only one.
        /// On a miss, def is the default struct with null strings and slot 0.
        /// </summary>
        internal static bool TryGetDefBySlot(int slot, out StorageDef def)
        {
            for (int i = 0; i < StorageDefs.Length; i++)
            {
                StorageDef candidate = StorageDefs[i];

                if (candidate.Slot != slot)
                    continue;

                def = candidate;
                return true;
            }

            def = default;
            return false;
        }

        /// <summary>
        /// Three distinct hidden prefab names exist, each shared by two slots, so any of the six
        /// entries can produce the match.
        /// </summary>
        internal static bool IsHiddenContainerPrefabName(string prefabName)
        {
            if (string.IsNullOrEmpty(prefabName))
                return false;

            for (int i = 0; i < StorageDefs.Length; i++)
            {
                if (prefabName == StorageDefs[i].HiddenPrefabName)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Idempotent on the prefab: existing root and access point components are reused and only
        /// reconfigured, never duplicated.
        /// </summary>
        internal static void ApplyToPrefab(ZNetScene scene)
        {
            if (scene == null)
            {
                LogError("Setup", "ZNetScene is null");
                return;
            }

            GameObject shipPrefab = scene.GetPrefab(ShipPrefabName);
            if (shipPrefab == null)
            {
                LogError("Setup", $"Ship prefab not found: {ShipPrefabName}");
                return;
            }

            ShipHiddenContainerRoot root = shipPrefab.GetComponent<ShipHiddenContainerRoot>();
            if (root == null)
            {
                root = shipPrefab.AddComponent<ShipHiddenContainerRoot>();
                Log("Setup", $"Added {nameof(ShipHiddenContainerRoot)} to {ShipPrefabName}");
            }

            // The root gets the whole table before any access point is set up, including entries
            // whose visual turns out to be missing below.
            root.Configure(StorageDefs);

            for (int i = 0; i < StorageDefs.Length; i++)
            {
                StorageDef def = StorageDefs[i];
                Transform visual = shipPrefab.transform.Find(def.VisualPath);

                // A missing visual skips only that slot; the other slots are still wired.
                if (visual == null)
                {
                    LogError("Setup", $"Visual container not found | slot={def.Slot} | path={def.VisualPath}");
                    continue;
                }

                ShipHiddenContainerAccessPoint point =
                    visual.GetComponent<ShipHiddenContainerAccessPoint>();

                if (point == null)
                {
                    point = visual.gameObject.AddComponent<ShipHiddenContainerAccessPoint>();
                    Log("Setup", $"Added access point | slot={def.Slot} | path={def.VisualPath}");
                }

                point.Configure(def);
            }

            Log("Setup", "Ship hidden container setup completed");
        }

        /// <summary>
        /// Matches on the last path segment only, so "Interactive/Containers/ContainerSmall_2" is
        /// found by the object name "ContainerSmall_2". The six leaf names are distinct, so this
        /// cannot pick the wrong slot.
        /// </summary>
        internal static bool TryGetDefByVisualName(string visualName, out StorageDef def)
        {
            for (int i = 0; i < StorageDefs.Length; i++)
            {
                string fullPath = StorageDefs[i].VisualPath;
                int slashIndex = fullPath.LastIndexOf('/');
                // A path without '/' is compared whole.
                string leafName = slashIndex >= 0
                    ? fullPath.Substring(slashIndex + 1)
                    : fullPath;

                if (visualName != leafName)
                    continue;

                def = StorageDefs[i];
                return true;
            }

            def = default;
            return false;
        }

        internal static void Log(
            string area,
            string message,
            string antiSpamKey = null,
            float cooldown = DefaultLogCooldown
        )
        {
            // EnableLogs is a compile-time false, so every call returns here and nothing is
            // written.
            if (!EnableLogs)
                return;

            if (!CanLog(area, antiSpamKey, cooldown))
                return;

            UnityEngine.Debug.Log(
                $"{Historical_Heritage.HH_LogPrefix.Get()} [ShipHiddenContainer] [{area}] {message}"
            );
        }

        internal static void LogVerbose(
            string area,
            string message,
            string antiSpamKey = null,
            float cooldown = DefaultLogCooldown
        )
        {
            // Needs both flags, since Log checks EnableLogs again.
            if (!EnableVerboseLogs)
                return;

            Log(area, message, antiSpamKey, cooldown);
        }

        internal static void LogError(
            string area,
            string message,
            string antiSpamKey = null,
            float cooldown = DefaultLogCooldown
        )
        {
            if (!EnableLogs)
                return;

            if (!CanLog(area, antiSpamKey, cooldown))
                return;

            UnityEngine.Debug.LogError(
                $"{Historical_Heritage.HH_LogPrefix.Get()} [ShipHiddenContainer] [{area}] {message}"
            );
        }

        /// <summary>
        /// Example with the 3 second default: a key written at time 10 is refused at 12 and allowed
        /// again at 13.5. A refused call does not move the stored time, so a steady stream of calls
        /// still gets one line every 3 seconds.
        /// </summary>
        private static bool CanLog(string area, string antiSpamKey, float cooldown)
        {
            // Warning/Error může jít vždy, pokud není potvrzený antiSpamKey.
            if (string.IsNullOrEmpty(antiSpamKey))
                return true;

            string key = area + "::" + antiSpamKey;
            float now = Time.time;

            if (
                LastLogTimes.TryGetValue(key, out float lastTime)
                && now - lastTime < cooldown
            )
            {
                return false;
            }

            LastLogTimes[key] = now;
            return true;
        }
    }

    /// <summary>
    /// Sits on each visual chest of the ship and turns hovering and using it into a call on the
    /// ship's root component.
    /// </summary>
    internal sealed class ShipHiddenContainerAccessPoint : MonoBehaviour, Hoverable, Interactable
    {
        private ShipHiddenContainerSystem.StorageDef _def;
        private bool _configured;

        /// <summary>
        /// Private fields without SerializeField are not copied by Unity when the prefab is
        /// instantiated, so a spawned ship's access points start unconfigured and recover their def
        /// from the GameObject name here. The prefab copy itself was already configured by
        /// ApplyToPrefab.
        /// </summary>
        private void Awake()
        {
            if (_configured)
                return;

            if (
                ShipHiddenContainerSystem.TryGetDefByVisualName(transform.name, out ShipHiddenContainerSystem.StorageDef def)
            )
            {
                Configure(def);

                // The object name is the anti-spam key, so each chest logs this at most once per
                // cooldown.
                ShipHiddenContainerSystem.LogVerbose(
                    "Setup",
                    $"Access point auto-configured | object={base.name} | slot={def.Slot}",
                    base.name
                );
                return;
            }

            ShipHiddenContainerSystem.LogError(
                "Setup",
                $"Failed to auto-configure access point | object={base.name}",
                base.name
            );
        }

        /// <summary>
        /// Also called by ApplyToPrefab, which is why Awake checks the flag first.
        /// </summary>
        public void Configure(ShipHiddenContainerSystem.StorageDef def)
        {
            _def = def;
            _configured = true;
        }

        public string GetHoverName()
        {
            // Unconfigured points show this fixed English text instead of a token.
            if (!_configured)
                return "Ship Container";

            return Localization.instance.Localize(_def.DisplayName);
        }

        public string GetHoverText()
        {
            // Tokens such as $KEY_Use and $piece_container_open are left raw in the concatenation
            // and resolved by the single Localize call below.
            string text =
                GetHoverName() +
                "\n[<color=yellow><b>" + "$KEY_Use" + "</b></color>] " +
                "$piece_container_open";

            return Localization.instance.Localize(text);
        }

        public bool Interact(Humanoid character, bool hold, bool alt)
        {
            // Holding the use key does nothing; only a single press opens storage.
            if (hold)
                return false;

            // Every non-hold press returns true, including this path and the missing-root path,
            // which only log and open nothing.
            if (!_configured)
            {
                ShipHiddenContainerSystem.LogError(
                    "Interact",
                    "Access point is not configured",
                    base.gameObject.name
                );
                return true;
            }

            // Searches this object and its parents, so the access point must stay inside the ship
            // hierarchy that carries the root.
            ShipHiddenContainerRoot root =
                GetComponentInParent<ShipHiddenContainerRoot>();

            if (root == null)
            {
                ShipHiddenContainerSystem.LogError(
                    "Interact",
                    $"Root component not found | slot={_def.Slot}",
                    base.gameObject.name
                );
                return true;
            }

            // The transform passed is the visual chest, letting the root know which physical chest
            // was used.
            root.OpenStorage(_def, character, transform);
            return true;
        }

        /// <summary>
        /// Items cannot be used on these chests.
        /// </summary>
        public bool UseItem(Humanoid user, ItemDrop.ItemData item)
        {
            return false;
        }
    }
}
