/*
 * Renames item prefabs in loaded data using a table of old-to-new names. After ZDOMan.Load, every
 * world object whose prefab hash equals an old name's stable hash gets the new name's hash
 * instead. After Inventory.Load and in Player.Awake, each inventory item whose drop prefab is
 * named after an old key is replaced by a fresh item built from the new prefab. The fresh item
 * carries over the old item's stack, durability, variant, quality and crafter. Each patch catches
 * and logs its own exceptions, so loading continues after a failed migration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using HarmonyLib;

namespace Solrirex.Migration
{
    public static class ItemPrefabMigration
    {
        private const bool EnableMigration = true;
        private const bool DebugLogs = true;

        // old prefab name  -->  new prefab name
        private static readonly Dictionary<string, string> PrefabMigrations = new Dictionary<string, string>
        {
            { "CannonballBasicDO", "CannonballIronDO" },
        };

        private static void Log(string msg)
        {
            Debug.Log("[ItemPrefabMigration] " + msg);
        }

        private static void LogError(string msg)
        {
            Debug.LogError("[ItemPrefabMigration] " + msg);
        }

        // ===== World migration (ZDO prefab id) =====

        private static ZDOMan _worldMigrationDoneFor = null;

        [HarmonyPatch(typeof(ZDOMan), "Load")]
        private static class ZDOMan_Load_Patch
        {
            private static void Postfix()
            {
                // Each world has its own ZDOMan, which is kept only after a successful pass. A
                // failed pass is retried on the next ZDOMan.Load, and a later world is migrated too.
                if (_worldMigrationDoneFor == ZDOMan.instance) return;

                try
                {
                    MigrateWorldZDOs();
                    _worldMigrationDoneFor = ZDOMan.instance;
                }
                catch (Exception ex)
                {
                    LogError($"ERROR in world migration: {ex}");
                }
            }
        }

        private static void MigrateWorldZDOs()
        {
            int migrated = 0;

            // m_prefab holds the stable hash of the prefab name, so matching compares hashes. An
            // object saved under the old name's hash is rewritten to the new name's hash, logged
            // and counted.
            foreach (ZDO zdo in ZDOMan.instance.m_objectsByID.Values)
            {
                foreach (var kvp in PrefabMigrations)
                {
                    int oldId = StringExtensionMethods.GetStableHashCode(kvp.Key);
                    int newId = StringExtensionMethods.GetStableHashCode(kvp.Value);

                    if (zdo.m_prefab == oldId)
                    {
                        zdo.m_prefab = newId;
                        migrated++;
                        Log($"World: {kvp.Key} -> {kvp.Value}");
                    }
                }
            }

            if (migrated > 0)
            {
                Log($"ZDO world migration complete. Replaced total: {migrated}");
            }
        }

        // ===== Inventory migration =====

        private static void ReplaceInInventory(Inventory inv)
        {
            if (inv == null) return;

            // Works on a copy of the item list, so the RemoveItem and AddItem calls below don't
            // change the collection being enumerated.
            var items = new List<ItemDrop.ItemData>(inv.GetAllItems());
            if (items.Count == 0) return;

            foreach (var item in items)
            {
                // Items without a drop prefab can't be identified by name and are left as they
                // are.
                if (item == null || item.m_dropPrefab == null) continue;

                string oldPrefabName = item.m_dropPrefab.name;

                if (!PrefabMigrations.TryGetValue(oldPrefabName, out var newPrefabName))
                    continue;

                var newPrefab = ObjectDB.instance.GetItemPrefab(newPrefabName);
                if (newPrefab == null)
                {
                    LogError($"Prefab '{newPrefabName}' not found in ObjectDB!");
                    continue;
                }

                Log($"Inventory: {oldPrefabName} -> {newPrefabName}");

                // m_shared comes from the new prefab's ItemDrop, so the item's shared definition
                // is the new one. Only the per-instance fields listed here are copied from the old
                // item.
                var newItem = new ItemDrop.ItemData
                {
                    m_dropPrefab = newPrefab,
                    m_shared = newPrefab.GetComponent<ItemDrop>().m_itemData.m_shared,

                    m_stack = item.m_stack,
                    m_durability = item.m_durability,
                    m_variant = item.m_variant,
                    m_quality = item.m_quality,
                    m_crafterID = item.m_crafterID,
                    m_crafterName = item.m_crafterName
                };

                inv.RemoveItem(item);
                // AddItem receives only the item, so the old item's grid position is not passed
                // along.
                inv.AddItem(newItem);
            }
        }

        [HarmonyPatch(typeof(Inventory), "Load")]
        private static class Inventory_Load_Patch
        {
            /// <summary>
            /// Runs after each Inventory.Load, whichever object owns the inventory.
            /// </summary>
            private static void Postfix(Inventory __instance)
            {
                try
                {
                    ReplaceInInventory(__instance);
                }
                catch (Exception ex)
                {
                    LogError($"Inventory migration error: {ex}");
                }
            }
        }

        [HarmonyPatch(typeof(Player), "Awake")]
        private static class Player_Awake_Patch
        {
            /// <summary>
            /// Covers the player's inventory at Awake as well. An inventory already migrated has no
            /// old names left, so a second pass replaces nothing.
            /// </summary>
            private static void Postfix(Player __instance)
            {
                try
                {
                    ReplaceInInventory(__instance.GetInventory());
                }
                catch (Exception ex)
                {
                    LogError($"Player inventory migration error: {ex}");
                }
            }
        }
    }
}
