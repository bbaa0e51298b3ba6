/*
 * Adds a "belt" equipment slot for players on top of the game's own equipment code, using Harmony
 * patches on Humanoid, Player, Inventory and VisEquipment. Definitions are set up lazily and at
 * most once. AppDomain data shares a belt prefab registry among every loaded copy of this system
 * and picks one owner; each patch except the SetupVisEquipment postfix returns at once in
 * non-owner copies, and that postfix does so too unless its VisEquipment is non-null. An equip
 * goes through the EquipItem prefix, which swaps the item type, then the original method, then the
 * postfix, which restores the type and records the item per humanoid. The item's GUID is saved in
 * the player's custom data, so spawn and inventory-change hooks can rebuild the slot from the
 * inventory. Visuals go from SetupVisEquipment into local state and the ZDO, and
 * UpdateEquipmentVisuals reads them back to attach armor and refresh the LOD group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using HarmonyLib;
using UnityEngine;

namespace Historical_Heritage
{
    public static class CustomSlotSystem
    {
        /// <summary>
        /// Reflection handles to members of Humanoid, SEMan and VisEquipment, resolved once when
        /// the class initializes. Every use site checks the handle for null first, so a member that
        /// cannot be found turns that call into a no-op or a default result instead of an
        /// exception.
        /// </summary>
        private static readonly MethodInfo SetupEquipmentMethod =
            AccessTools.Method(typeof(Humanoid), "SetupEquipment");

        /// <summary>
        /// The single-ItemData overload is requested explicitly, so the Invoke in
        /// TriggerEquipRefresh passes exactly one argument.
        /// </summary>
        private static readonly MethodInfo TriggerEquipEffectMethod =
            AccessTools.Method(typeof(Humanoid), "TriggerEquipEffect", new[] { typeof(ItemDrop.ItemData) });

        /// <summary>
        /// Preferred way to test for an active effect; HasStatusEffect falls back to
        /// GetStatusEffectMethod when this is null or returns no bool.
        /// </summary>
        private static readonly MethodInfo HaveStatusEffectMethod =
            AccessTools.Method(typeof(SEMan), "HaveStatusEffect", new[] { typeof(int) });

        private static readonly MethodInfo GetStatusEffectMethod =
            AccessTools.Method(typeof(SEMan), "GetStatusEffect", new[] { typeof(int) });

        /// <summary>
        /// AttachArmor(itemHash, variant) returns the spawned GameObjects, which
        /// SetCustomVisualEquipped keeps so it can destroy them on the next change.
        /// </summary>
        private static readonly MethodInfo VisAttachArmorMethod =
            AccessTools.Method(typeof(VisEquipment), "AttachArmor", new[] { typeof(int), typeof(int) });

        private static readonly MethodInfo VisUpdateLodgroupMethod =
            AccessTools.Method(typeof(VisEquipment), "UpdateLodgroup");

        /// <summary>
        /// The ZNetView gives access to the ZDO through which slot visuals are synced, and its
        /// ownership decides who may write them.
        /// </summary>
        private static readonly FieldInfo VisNViewField =
            AccessTools.Field(typeof(VisEquipment), "m_nview");

        /// <summary>
        /// LODGroup that attached belt instances must be taken out of before they are destroyed.
        /// </summary>
        private static readonly FieldInfo VisLodGroupField =
            AccessTools.Field(typeof(VisEquipment), "m_lodGroup");

        /// <summary>
        /// Keyed weakly by Humanoid, so an entry goes away with its humanoid and needs no explicit
        /// cleanup; GetOrCreateValue makes an empty entry on first access, even for read-only
        /// lookups.
        /// </summary>
        private static readonly ConditionalWeakTable<Humanoid, HumanoidCustomSlotData> RuntimeData =
            new ConditionalWeakTable<Humanoid, HumanoidCustomSlotData>();

        /// <summary>
        /// Filled only by EnsureDefinitionsInitialized. List order matters, because
        /// GetMatchingSlotDefinition returns the first definition whose predicate accepts an item.
        /// </summary>
        private static readonly List<CustomSlotDefinition> SlotDefinitions =
            new List<CustomSlotDefinition>();

        /// <summary>
        /// Per-VisEquipment visual bookkeeping, also weakly keyed and created on first access.
        /// </summary>
        private static readonly ConditionalWeakTable<VisEquipment, VisCustomSlotData> VisualRuntimeData =
            new ConditionalWeakTable<VisEquipment, VisCustomSlotData>();

        /// <summary>
        /// While this is false, Log and LogWarning return at once; callers still build their
        /// message strings.
        /// </summary>
        private const bool EnableCustomSlotDebugLogs = false;
        /// <summary>
        /// Key in item.m_customData whose value is a GUID in "N" format, 32 hex digits, that
        /// identifies one item across save and load.
        /// </summary>
        private const string GenericItemGuidKey = "DO_CustomSlotGuid";

        // Якорь системы: один общий item type для всех кастомных модульных слотов.
        private const int FakeCustomSlotItemType = 727;


        // Shared-access namespace для совместимости с чужими прогонами.
        private const string LocalSystemId = "Historical_Heritage";
        /// <summary>
        /// AppDomain key holding the LocalSystemId of whichever copy claimed it first;
        /// IsSystemOwner compares against it.
        /// </summary>
        private const string SharedOwnerKey = "DO_CustomSlotSystem_Owner";
        /// <summary>
        /// AppDomain key holding the HashSet&lt;string&gt; object itself, so every copy adds to and
        /// reads the same set.
        /// </summary>
        private const string SharedBeltRegistryKey = "DO_CustomSlotSystem_BeltPrefabs";

        // Локальный fallback-реестр belt-префабов. Его регистрируем в shared-пул,
        // чтобы любой прогон системы мог распознать предметы любого owner.
        private static readonly HashSet<string> BeltPrefabNames = new HashSet<string>
        {
            "ArmorMinerBeltDO",
            "ArmorPlagueBeltDO",
            "ArmorSailorBeltDO",
            "ArmorGunjangBeltDO",
            "ArmorBashradBeltDO",
            "ArmorCrusaderBeltDO",
            "ArmorDaoweiBeltDO",
            "ArmorCaptainBeltDO",
            "ArmorShogunBeltDO"
        };


        /// <summary>
        /// Debug output gated by EnableCustomSlotDebugLogs and prefixed with a fixed tag.
        /// </summary>
        private static void Log(string msg)
        {
            if (!EnableCustomSlotDebugLogs) return;
            Debug.Log("[CustomSlots] " + msg);
        }

        private static void LogWarning(string msg)
        {
            if (!EnableCustomSlotDebugLogs) return;
            Debug.LogWarning("[CustomSlots] " + msg);
        }

        /// <summary>
        /// Returns the set already stored under the shared key, or creates an empty one and
        /// publishes it. Because the same object is stored, names added later by any copy are
        /// visible to all of them.
        /// </summary>
        private static HashSet<string> GetSharedBeltRegistry()
        {
            if (AppDomain.CurrentDomain.GetData(SharedBeltRegistryKey) is HashSet<string> existing)
            {
                return existing;
            }

            var registry = new HashSet<string>();
            AppDomain.CurrentDomain.SetData(SharedBeltRegistryKey, registry);
            return registry;
        }

        /// <summary>
        /// HashSet ignores duplicates, so several copies registering the same names leave one entry
        /// each; blank names are skipped.
        /// </summary>
        private static void RegisterLocalBeltPrefabsIntoSharedRegistry()
        {
            var registry = GetSharedBeltRegistry();

            foreach (string prefabName in BeltPrefabNames)
            {
                if (string.IsNullOrWhiteSpace(prefabName)) continue;
                registry.Add(prefabName);
            }

            Log("Registered local belt prefabs into shared registry. " +
                "Local=" + BeltPrefabNames.Count + ", Shared=" + registry.Count);
        }

        /// <summary>
        /// First claimer wins. Once a non-blank owner id is stored, later copies leave it unchanged
        /// and their patches stay inactive.
        /// </summary>
        private static void TryClaimSystemOwner()
        {
            string currentOwner = AppDomain.CurrentDomain.GetData(SharedOwnerKey) as string;

            if (!string.IsNullOrWhiteSpace(currentOwner))
            {
                Log("CustomSlotSystem owner already exists: " + currentOwner +
                    ". Local system is follower: " + LocalSystemId);
                return;
            }

            AppDomain.CurrentDomain.SetData(SharedOwnerKey, LocalSystemId);
            Log("CustomSlotSystem owner claimed by: " + LocalSystemId);
        }

        /// <summary>
        /// Ownership is decided by comparing id strings, so any copy whose LocalSystemId matches
        /// the stored value counts as owner.
        /// </summary>
        private static bool IsSystemOwner()
        {
            string currentOwner = AppDomain.CurrentDomain.GetData(SharedOwnerKey) as string;
            return currentOwner != null && currentOwner == LocalSystemId;
        }

        /// <summary>
        ///  Инициализация: регистрируем свой слот + проверяем shared-реестр прогонов.
        /// </summary>
        private static void EnsureDefinitionsInitialized()
        {
            // The flag is set before the steps run, so the body runs at most once per loaded copy,
            // even if a step throws.
            if (_definitionsInitialized) return;
            _definitionsInitialized = true;

            // 1) Регистрируем локальные префабы в shared-пул.
            RegisterLocalBeltPrefabsIntoSharedRegistry();

            // 2) Запрещаем финальным патчам не-owner-экземпляров вмешиваться в equip/update,
            //    чтобы не ломать состояние вместо усиления.
            TryClaimSystemOwner();

            // 3) Регистрируем слот (локально — его данные храним только мы)
            SlotDefinitions.Add(new CustomSlotDefinition
            {
                SlotId          = "belt",
                PlayerSaveKey   = "DO_Equipped_belt",
                IsValid         = IsBeltItem
            });

            // Lists the registered SlotIds, here just "belt".
            Log("Custom slot definitions initialized. Registered slots: " +
                string.Join(", ", SlotDefinitions.Select(x => x.SlotId).ToArray()));
        }

        /// <summary>
        /// Подключается из основной точки входа, чтобы система поднялась раньше патчей,
        /// но при этом не требовала обязательного вызова из Awake.
        /// </summary>
        public static void Initialize()
        {
            // Calling this is optional, because every patch and every public lookup also calls
            // EnsureDefinitionsInitialized, and repeated calls do nothing.
            EnsureDefinitionsInitialized();
        }

        private static bool _definitionsInitialized = false;

        // " Определения и предикаты "

        private static bool IsValidPlayer(Humanoid humanoid)
        {
            // The explicit null test after the type pattern uses Unity's overloaded equality, so a
            // destroyed Player fails here too; a player without an inventory is rejected as well.
            return humanoid is Player player && player != null && player.GetInventory() != null;
        }

        private static HumanoidCustomSlotData GetRuntimeData(Humanoid humanoid)
        {
            return RuntimeData.GetOrCreateValue(humanoid);
        }

        private static VisCustomSlotData GetVisualRuntimeData(VisEquipment visEquipment)
        {
            return VisualRuntimeData.GetOrCreateValue(visEquipment);
        }

        /// <summary>
        /// Creates and stores an empty state the first time a slot is asked for on a given
        /// VisEquipment.
        /// </summary>
        private static VisCustomSlotState GetVisualState(VisEquipment visEquipment, string slotId)
        {
            VisCustomSlotData data = GetVisualRuntimeData(visEquipment);

            if (!data.States.TryGetValue(slotId, out VisCustomSlotState state))
            {
                state = new VisCustomSlotState();
                data.States[slotId] = state;
            }

            return state;
        }

        /// <summary>
        /// Matches by drop prefab name against the shared registry, not by display name. For
        /// example, an item whose m_dropPrefab is named "ArmorSailorBeltDO" returns true, and so
        /// does any name another copy has registered.
        /// </summary>
        private static bool IsBeltItem(ItemDrop.ItemData item)
        {
            if (item == null || item.m_dropPrefab == null)
                return false;

            HashSet<string> registry = GetSharedBeltRegistry();
            return registry.Contains(item.m_dropPrefab.name);
        }

        /// <summary>
        /// Returns the first definition in list order whose IsValid accepts the item, or null for a
        /// null or unmatched item.
        /// </summary>
        public static CustomSlotDefinition GetMatchingSlotDefinition(ItemDrop.ItemData item)
        {
            EnsureDefinitionsInitialized();

            if (item == null)
                return null;

            for (int i = 0; i < SlotDefinitions.Count; i++)
            {
                if (SlotDefinitions[i].IsValid(item))
                    return SlotDefinitions[i];
            }

            return null;
        }

        /// <summary>
        /// Linear search by exact SlotId; null when no definition has that id.
        /// </summary>
        private static CustomSlotDefinition GetDefinitionBySlotId(string slotId)
        {
            EnsureDefinitionsInitialized();

            for (int i = 0; i < SlotDefinitions.Count; i++)
            {
                if (SlotDefinitions[i].SlotId == slotId)
                    return SlotDefinitions[i];
            }

            return null;
        }

        public static bool IsCustomSlotItem(ItemDrop.ItemData item)
        {
            return GetMatchingSlotDefinition(item) != null;
        }

        /// <summary>
        /// Null for bad arguments or an empty slot; the lookup itself still creates the humanoid's
        /// runtime entry if it is missing.
        /// </summary>
        public static ItemDrop.ItemData GetEquippedItem(Humanoid humanoid, string slotId)
        {
            if (humanoid == null || string.IsNullOrEmpty(slotId))
                return null;

            HumanoidCustomSlotData data = GetRuntimeData(humanoid);
            return data.EquippedItems.TryGetValue(slotId, out ItemDrop.ItemData item) ? item : null;
        }

        /// <summary>
        /// Passing null removes the key instead of storing null, so EquippedItems only ever holds
        /// non-null items.
        /// </summary>
        public static void SetEquippedItem(Humanoid humanoid, string slotId, ItemDrop.ItemData item)
        {
            if (humanoid == null || string.IsNullOrEmpty(slotId))
                return;

            HumanoidCustomSlotData data = GetRuntimeData(humanoid);

            if (item == null)
                data.EquippedItems.Remove(slotId);
            else
                data.EquippedItems[slotId] = item;
        }

        /// <summary>
        /// Compares by reference, so a different ItemData with identical contents does not count as
        /// equipped.
        /// </summary>
        public static bool IsItemEquippedInCustomSlot(Humanoid humanoid, ItemDrop.ItemData item)
        {
            if (humanoid == null || item == null)
                return false;

            HumanoidCustomSlotData data = GetRuntimeData(humanoid);

            foreach (var kvp in data.EquippedItems)
            {
                if (ReferenceEquals(kvp.Value, item))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Calls the humanoid's own SetupEquipment through reflection, so the game rebuilds its
        /// equipment state after a custom slot changes.
        /// </summary>
        private static void RefreshEquipment(Humanoid humanoid)
        {
            if (humanoid == null)
                return;

            SetupEquipmentMethod?.Invoke(humanoid, null);
        }

        private static void TriggerEquipRefresh(Humanoid humanoid, ItemDrop.ItemData item)
        {
            if (humanoid == null || item == null)
                return;

            TriggerEquipEffectMethod?.Invoke(humanoid, new object[] { item });
        }

        /// <summary>
        /// Reads the private m_nview field; null when the field could not be resolved.
        /// </summary>
        private static ZNetView GetVisNView(VisEquipment visEquipment)
        {
            return VisNViewField?.GetValue(visEquipment) as ZNetView;
        }

        private static LODGroup GetVisLodGroup(VisEquipment visEquipment)
        {
            return VisLodGroupField?.GetValue(visEquipment) as LODGroup;
        }

        /// <summary>
        /// An itemHash of 0 means an empty slot, so nothing is attached and null is returned; this
        /// also happens when the result is not a List&lt;GameObject&gt;.
        /// </summary>
        private static List<GameObject> CallAttachArmor(VisEquipment visEquipment, int itemHash, int variant)
        {
            if (visEquipment == null || VisAttachArmorMethod == null || itemHash == 0)
                return null;

            object result = VisAttachArmorMethod.Invoke(visEquipment, new object[] { itemHash, variant });
            return result as List<GameObject>;
        }

        private static void CallUpdateLodgroup(VisEquipment visEquipment)
        {
            if (visEquipment == null || VisUpdateLodgroupMethod == null)
                return;

            VisUpdateLodgroupMethod.Invoke(visEquipment, null);
        }

        /// <summary>
        /// Read-only: returns null when the item has no custom data or no GUID entry, and never
        /// creates one.
        /// </summary>
        private static string GetItemGuid(ItemDrop.ItemData item)
        {
            if (item == null || item.m_customData == null)
                return null;

            return item.m_customData.TryGetValue(GenericItemGuidKey, out string guid) ? guid : null;
        }

        /// <summary>
        /// Creates the custom data dictionary if needed and replaces a missing or blank GUID. The
        /// GUID is stored in the item's own custom data, which is what FindInventoryItemByGuid
        /// later matches against.
        /// </summary>
        private static string GetOrCreateItemGuid(ItemDrop.ItemData item)
        {
            if (item == null)
                return null;

            if (item.m_customData == null)
                item.m_customData = new Dictionary<string, string>();

            if (!item.m_customData.TryGetValue(GenericItemGuidKey, out string guid) || string.IsNullOrWhiteSpace(guid))
            {
                guid = Guid.NewGuid().ToString("N");
                item.m_customData[GenericItemGuidKey] = guid;
                Log("Generated new item GUID for " + GetSafeItemName(item) + ": " + guid);
            }

            return guid;
        }

        /// <summary>
        /// Null unless the player has custom data with an entry under the definition's
        /// PlayerSaveKey.
        /// </summary>
        private static string GetSavedEquippedGuid(
            Player player,
            CustomSlotDefinition definition)
        {
            if (player == null || definition == null || player.m_customData == null)
                return null;

            return player.m_customData.TryGetValue(definition.PlayerSaveKey, out string guid) ? guid : null;
        }

        /// <summary>
        /// Overwrites any earlier GUID for this slot, so each slot stores at most one saved item.
        /// </summary>
        private static void SetSavedEquippedGuid(
            Player player,
            CustomSlotDefinition definition,
            string guid)
        {
            if (player == null || definition == null)
                return;

            if (player.m_customData == null)
                player.m_customData = new Dictionary<string, string>();

            player.m_customData[definition.PlayerSaveKey] = guid;
            Log("Saved equipped GUID for slot '" + definition.SlotId + "': " + guid);
        }

        /// <summary>
        /// Dictionary.Remove returns false when the key is absent, so the log line appears only
        /// when something was actually cleared.
        /// </summary>
        private static void ClearSavedEquippedGuid(
            Player player,
            CustomSlotDefinition definition)
        {
            if (player == null || definition == null || player.m_customData == null)
                return;

            if (player.m_customData.Remove(definition.PlayerSaveKey))
                Log("Cleared saved equipped GUID for slot '" + definition.SlotId + "'");
        }

        /// <summary>
        /// Returns the first inventory item that both passes the slot's predicate and carries the
        /// given GUID, so an item that no longer counts as a belt is never restored.
        /// </summary>
        private static ItemDrop.ItemData FindInventoryItemByGuid(
            Player player,
            string guid,
            CustomSlotDefinition definition)
        {
            if (player == null || string.IsNullOrWhiteSpace(guid) || definition == null)
                return null;

            List<ItemDrop.ItemData> items = player.GetInventory().GetAllItems();

            for (int i = 0; i < items.Count; i++)
            {
                ItemDrop.ItemData item = items[i];
                if (item == null) continue;
                if (!definition.IsValid(item)) continue;

                if (GetItemGuid(item) == guid)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Fallback order: shared display name, then drop prefab name, then a placeholder, so log
        /// lines never throw on partial data.
        /// </summary>
        private static string GetSafeItemName(ItemDrop.ItemData item)
        {
            if (item == null)
                return "<null item>";

            if (!string.IsNullOrEmpty(item.m_shared?.m_name))
                return item.m_shared.m_name;

            if (item.m_dropPrefab != null)
                return item.m_dropPrefab.name;

            return "<unnamed item>";
        }

        /// <summary>
        /// A nameHash of 0 counts as absent. HaveStatusEffect's bool answer is used when available;
        /// otherwise the effect counts as present if GetStatusEffect returns non-null.
        /// </summary>
        private static bool HasStatusEffect(SEMan seman, int nameHash)
        {
            if (seman is null || nameHash == 0)
                return false;

            if (HaveStatusEffectMethod != null)
            {
                object haveResult = HaveStatusEffectMethod.Invoke(seman, new object[] { nameHash });
                if (haveResult is bool hasEffect)
                    return hasEffect;
            }

            return GetStatusEffectMethod != null && GetStatusEffectMethod.Invoke(seman, new object[] { nameHash }) != null;
        }

        /// <summary>
        /// The !effect test uses Unity's bool conversion, which is false for both null and
        /// destroyed objects. The presence check keeps repeated validation, which runs on every
        /// inventory change, from adding the same effect again.
        /// </summary>
        private static void ApplyStatusEffect(Humanoid humanoid, ItemDrop.ItemData item)
        {
            if (humanoid == null || item == null)
                return;

            StatusEffect effect = item.m_shared?.m_equipStatusEffect;
            if (!effect)
                return;

            SEMan seman = humanoid.GetSEMan();
            if (seman == null)
                return;

            int nameHash = effect.NameHash();
            if (HasStatusEffect(seman, nameHash))
                return;

            seman.AddStatusEffect(effect);
            Log("Applied status effect '" + effect.name + "' from " + GetSafeItemName(item));
        }
        /// <summary>
        /// Removes by name hash, so any active effect with the same hash is removed, whatever added
        /// it.
        /// </summary>
        private static void RemoveStatusEffect(Humanoid humanoid, ItemDrop.ItemData item)
        {
            if (humanoid == null || item == null)
                return;

            StatusEffect effect = item.m_shared?.m_equipStatusEffect;
            if (!effect)
                return;

            SEMan seman = humanoid.GetSEMan();
            if (seman == null)
                return;

            int nameHash = effect.NameHash();
            if (nameHash == 0)
                return;

            seman.RemoveStatusEffect(nameHash);
            Log("Removed status effect '" + effect.name + "' from " + GetSafeItemName(item));
        }

        /// <summary>
        /// Records the prefab name and variant locally first, then mirrors them into the ZDO only
        /// when this client owns a valid ZNetView. An unchanged name and variant returns early and
        /// writes nothing. Non-owners keep only the local record, which UpdateEquipmentVisuals uses
        /// when there is no ZDO.
        /// </summary>
        private static void SetCustomVisualState(
            VisEquipment visEquipment,
            CustomSlotDefinition definition,
            string itemName,
            int variant)
        {
            if (visEquipment == null || definition == null)
                return;

            VisCustomSlotState state = GetVisualState(visEquipment, definition.SlotId);

            if (state.ItemName == itemName && state.Variant == variant)
                return;

            // A null name is stored as empty, the same value the SetupVisEquipment postfix passes
            // for an empty slot.
            state.ItemName = itemName ?? string.Empty;
            state.Variant = variant;

            // Визуал кастомного слота в ZDO пишет только владелец ZNet.
            ZNetView nview = GetVisNView(visEquipment);
            if (nview == null || !nview.IsValid() || !nview.IsOwner())
                return;

            ZDO zdo = nview.GetZDO();
            if (zdo == null)
                return;

            // An empty name is written as 0, which SetCustomVisualEquipped reads as "attach
            // nothing". For "ArmorMinerBeltDO" with variant 0, the ZDO gets that name's stable
            // hash under VisualItemZdoKey and 0 under VisualVariantZdoKey.
            int nameHash = string.IsNullOrEmpty(itemName) ? 0 : itemName.GetStableHashCode();
            zdo.Set(definition.VisualItemZdoKey, nameHash);
            zdo.Set(definition.VisualVariantZdoKey, variant);
        }

        /// <summary>
        /// Returns true only when the attached instances were replaced, which tells
        /// UpdateEquipmentVisuals that the LOD group needs refreshing. For example, a stored hash H
        /// replaced by 0 destroys H's instances, leaves Instances null and returns true.
        /// </summary>
        private static bool SetCustomVisualEquipped(
            VisEquipment visEquipment,
            CustomSlotDefinition definition,
            int itemHash,
            int variant)
        {
            if (visEquipment == null || definition == null)
                return false;

            VisCustomSlotState state = GetVisualState(visEquipment, definition.SlotId);

            if (state.ItemHash == itemHash && state.Variant == variant)
                return false;

            if (state.Instances != null)
            {
                LODGroup lodGroup = GetVisLodGroup(visEquipment);

                for (int i = 0; i < state.Instances.Count; i++)
                {
                    GameObject instance = state.Instances[i];
                    if (instance == null) continue;

                    // Each instance is taken out of the LOD group before it is destroyed, so the
                    // group does not keep references to renderers that are gone.
                    if (lodGroup != null)
                        Utils.RemoveFromLodgroup(lodGroup, instance);

                    UnityEngine.Object.Destroy(instance);
                }

                state.Instances = null;
            }

            // The new hash and variant are recorded even if AttachArmor returns null, so the same
            // request is not retried on every update.
            state.ItemHash = itemHash;
            state.Variant = variant;

            if (itemHash != 0)
                state.Instances = CallAttachArmor(visEquipment, itemHash, variant);

            return true;
        }

        /// <summary>
        /// Order: remove the status effect, clear the equipped flag, drop the runtime entry and,
        /// for players, the saved GUID, spawn the unequip effect, then SetupEquipment so the game
        /// sees the slot empty. TriggerEquipEffect runs only when asked.
        /// </summary>
        private static void UnequipSlotInternal(
            Humanoid humanoid,
            CustomSlotDefinition definition,
            ItemDrop.ItemData item,
            bool triggerEquipEffects)
        {
            if (humanoid == null || definition == null || item == null)
                return;

            RemoveStatusEffect(humanoid, item);

            item.m_equipped = false;
            SetEquippedItem(humanoid, definition.SlotId, null);

            if (humanoid is Player player)
                ClearSavedEquippedGuid(player, definition);

            item.m_shared?.m_unequipEffect?.Create(
                humanoid.transform.position,
                Quaternion.identity);

            RefreshEquipment(humanoid);

            if (triggerEquipEffects)
                TriggerEquipRefresh(humanoid, item);

            Log("Unequipped custom slot '" + definition.SlotId + "' item: " + GetSafeItemName(item));
        }

        /// <summary>
        /// Re-equipping the same reference does nothing. A different item already in the slot is
        /// unequipped first, with the same triggerEquipEffects flag. The equip effect is not
        /// spawned here, because the EquipItem prefix already spawned it.
        /// </summary>
        private static void EquipSlotInternal(
            Humanoid humanoid,
            CustomSlotDefinition definition,
            ItemDrop.ItemData item,
            bool triggerEquipEffects)
        {
            if (humanoid == null || definition == null || item == null)
                return;

            ItemDrop.ItemData current = GetEquippedItem(humanoid, definition.SlotId);

            if (ReferenceEquals(current, item))
            {
                Log("Equip ignored: item already equipped in slot '" + definition.SlotId + "': " + GetSafeItemName(item));
                return;
            }

            if (current != null)
                UnequipSlotInternal(humanoid, definition, current, triggerEquipEffects);

            SetEquippedItem(humanoid, definition.SlotId, item);
            item.m_equipped = true;

            // The GUID is created on first equip and saved under the slot's key, so
            // ValidateSingleSlot can find this exact item after a reload.
            if (humanoid is Player player)
            {
                string guid = GetOrCreateItemGuid(item);
                SetSavedEquippedGuid(player, definition, guid);
            }

            ApplyStatusEffect(humanoid, item);
            RefreshEquipment(humanoid);

            Log("Equipped custom slot '" + definition.SlotId + "' item: " + GetSafeItemName(item));
        }

        /// <summary>
        /// Clears every defined slot. When a slot is empty at runtime, its saved GUID is still
        /// removed, so a stale save cannot bring an item back on the next validation.
        /// </summary>
        private static void UnequipAllCustomSlots(Player player, bool triggerEquipEffects)
        {
            if (player == null)
                return;

            EnsureDefinitionsInitialized();

            for (int i = 0; i < SlotDefinitions.Count; i++)
            {
                CustomSlotDefinition definition = SlotDefinitions[i];
                ItemDrop.ItemData item = GetEquippedItem(player, definition.SlotId);

                if (item != null)
                    UnequipSlotInternal(player, definition, item, triggerEquipEffects);
                else
                    ClearSavedEquippedGuid(player, definition);
            }
        }

        /// <summary>
        /// Public entry point used on spawn and on inventory change; it reconciles each slot with
        /// the saved GUID and the current inventory.
        /// </summary>
        public static void RestoreOrValidateCustomSlots(Player player)
        {
            if (player == null) return;

            EnsureDefinitionsInitialized();

            for (int i = 0; i < SlotDefinitions.Count; i++)
                ValidateSingleSlot(player, SlotDefinitions[i]);
        }

        /// <summary>
        /// The saved GUID decides the outcome. With none, any runtime item is unequipped. With a
        /// GUID that matches no inventory item, runtime and saved state are both cleared. With a
        /// match, that item becomes the equipped one.
        /// </summary>
        private static void ValidateSingleSlot(Player player, CustomSlotDefinition definition)
        {
            if (player == null || definition is null) return;

            ItemDrop.ItemData runtimeItem = GetEquippedItem(player, definition.SlotId);
            string savedGuid = GetSavedEquippedGuid(player, definition);

            // No saved GUID: the slot should be empty, so a leftover runtime item goes through the
            // full unequip without trigger effects.
            if (string.IsNullOrWhiteSpace(savedGuid))
            {
                if (runtimeItem != null)
                {
                    LogWarning("Slot '" + definition.SlotId + "' had runtime item but no saved GUID. Cleaning up.");
                    UnequipSlotInternal(player, definition, runtimeItem, false);
                }

                return;
            }

            ItemDrop.ItemData inventoryItem = FindInventoryItemByGuid(player, savedGuid, definition);

            if (inventoryItem == null)
            {
                LogWarning("Saved custom slot item for slot '" + definition.SlotId + "' was not found in inventory. Cleaning up saved state.");

                // Stripped inline instead of through UnequipSlotInternal, so no unequip effect is
                // spawned and no equip trigger fires for an item that left the inventory.
                if (runtimeItem != null)
                {
                    RemoveStatusEffect(player, runtimeItem);
                    runtimeItem.m_equipped = false;
                }

                SetEquippedItem(player, definition.SlotId, null);
                ClearSavedEquippedGuid(player, definition);
                RefreshEquipment(player);
                return;
            }

            // A different runtime object, for example one that existed before an inventory reload,
            // loses its effect and equipped flag before the saved item takes its place.
            if (runtimeItem != null && !ReferenceEquals(runtimeItem, inventoryItem))
            {
                LogWarning("Runtime item and saved item differed for slot '" + definition.SlotId + "'. Replacing runtime state.");
                RemoveStatusEffect(player, runtimeItem);
                runtimeItem.m_equipped = false;
            }

            // This also runs when the runtime item already matches; ApplyStatusEffect's presence
            // check keeps the effect from stacking, but SetupEquipment is invoked on each pass.
            SetEquippedItem(player, definition.SlotId, inventoryItem);
            inventoryItem.m_equipped = true;
            ApplyStatusEffect(player, inventoryItem);
            RefreshEquipment(player);

            Log("Validated slot '" + definition.SlotId + "' with item: " + GetSafeItemName(inventoryItem));
        }

        // " internal types "

        private struct EquipPatchState
        {
            /// <summary>
            /// False by default, so when the prefix returns early the postfix sees false and does
            /// nothing.
            /// </summary>
            public bool Intercepted;
            public CustomSlotDefinition Definition;
            /// <summary>
            /// The item's real type, put back by the postfix once the original EquipItem has run.
            /// </summary>
            public ItemDrop.ItemData.ItemType OriginalType;
        }

        /// <summary>
        ///  Описание кастомного слота. Сюда НИЧЕГО больше добавлять не нужно —
        /// все финальные патчи работают через этот список автоматически.
        /// </summary>
        public sealed class CustomSlotDefinition
        {
            /// <summary>
            /// Key shared by EquippedItems, the visual state dictionary and the generated ZDO key
            /// names.
            /// </summary>
            public string SlotId;
            /// <summary>
            /// Entry name in player.m_customData under which the equipped item's GUID is saved.
            /// </summary>
            public string PlayerSaveKey;

            // Ключи ZDO для имени и варианта генерируются из SlotId.
            public Func<ItemDrop.ItemData, bool> IsValid;
            /// <summary>
            /// Stable hashes of "DO_CustomSlotVisual_" plus SlotId, so every client computes the
            /// same key for the same slot without any shared table.
            /// </summary>
            public int VisualItemZdoKey
            {
                get => ("DO_CustomSlotVisual_" + SlotId).GetStableHashCode();
            }
            public int VisualVariantZdoKey
            {
                get => ("DO_CustomSlotVisualVariant_" + SlotId).GetStableHashCode();
            }
        }

        /// <summary>
        /// Данные конкретного Humanoid: какие предметы надеты в каждый из кастомных слотов.
        /// </summary>
        public sealed class HumanoidCustomSlotData
        {
            /// <summary>
            /// Holds only items that are currently equipped; SetEquippedItem is the only code that
            /// writes it.
            /// </summary>
            public readonly Dictionary<string, ItemDrop.ItemData> EquippedItems =
                new Dictionary<string, ItemDrop.ItemData>();
        }

        /// <summary>
        /// Состояние фейкового не-ванильного слота для одного VisEquipment:
        /// какой префаб заспавнен и его инстансы.
        /// </summary>
        public sealed class VisCustomSlotState
        {
            /// <summary>
            /// The name last recorded by SetCustomVisualState, used for its change check and as the
            /// source when there is no ZDO.
            /// </summary>
            public string ItemName = string.Empty;
            /// <summary>
            /// The hash last attached by SetCustomVisualEquipped; kept apart from ItemName so
            /// recording and attaching are tracked separately.
            /// </summary>
            public int ItemHash;
            public int Variant;
            /// <summary>
            /// Null when nothing is attached; otherwise the objects to destroy on the next change.
            /// </summary>
            public List<GameObject> Instances;
        }

        /// <summary>
        /// Фейковые слоты для одного VisEquipment.
        /// </summary>
        public sealed class VisCustomSlotData
        {
            public readonly Dictionary<string, VisCustomSlotState> States =
                new Dictionary<string, VisCustomSlotState>();
        }

        /// <summary>
        /// Подмена типа предмета на время вызова EquipItem.
        /// </summary>
        [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.EquipItem))]
        private static class Humanoid_EquipItem_CustomSlots
        {
            /// <summary>
            /// Intercepts only valid players equipping an item that matches a slot definition. It
            /// replaces the item type with FakeCustomSlotItemType for the length of the original
            /// call and saves the real type in __state for the postfix.
            /// </summary>
            private static void Prefix(
                Humanoid __instance,
                ItemDrop.ItemData item,
                bool triggerEquipEffects,
                ref EquipPatchState __state)
            {
                // Reset first, so every early return leaves Intercepted false.
                __state = default;

                EnsureDefinitionsInitialized();
                if (!IsSystemOwner())
                    return;

                if (!IsValidPlayer(__instance))
                    return;
                if (item is null)
                    return;

                CustomSlotDefinition definition = GetMatchingSlotDefinition(item);

                if (definition is null)
                    return;

                __state.Intercepted = true;
                __state.Definition = definition;
                __state.OriginalType = item.m_shared.m_itemType;

                // The replacement is written into m_shared, so it applies only until the postfix
                // restores OriginalType.
                item.m_shared.m_itemType = (ItemDrop.ItemData.ItemType)FakeCustomSlotItemType;

                // На prefix, без проверки флага triggerEquipEffects.
                item.m_shared?.m_equipEffect?.Create(
                    __instance.transform.position + Vector3.up,
                    __instance.transform.rotation);

                Log("EquipItem Prefix intercepted custom slot '" + definition.SlotId +
                    "' for item: " + GetSafeItemName(item));
            }

            /// <summary>
            /// Runs first among postfixes, so the item type is restored before lower-priority
            /// postfixes see the item.
            /// </summary>
            [HarmonyPriority(Priority.First)]
            private static void Postfix(
                Humanoid __instance,
                ItemDrop.ItemData item,
                bool triggerEquipEffects,
                ref bool __result,
                EquipPatchState __state)
            {
                EnsureDefinitionsInitialized();
                if (!IsSystemOwner())
                    return;

                // Only calls the prefix actually intercepted are handled; all other equips pass
                // through untouched.
                if (!__state.Intercepted)
                    return;

                if (!IsValidPlayer(__instance))
                    return;
                if (item is null || __state.Definition is null)
                    return;

                // Restore the real type before the slot bookkeeping. An item the original refused
                // (attacking, swimming, no durability) stays out of the slot.
                item.m_shared.m_itemType = __state.OriginalType;
                // The original's result decides the slot: when it returned false, nothing is
                // recorded, but the type has already been restored above.
                if (!__result)
                    return;

                // triggerEquipEffects is passed on, so replacing an existing belt fires the
                // unequip trigger only when the caller asked for effects.
                EquipSlotInternal(__instance, __state.Definition, item, triggerEquipEffects);

                Log("EquipItem Postfix equipped custom slot '" + __state.Definition.SlotId +
                    "' for item: " + GetSafeItemName(item));
            }
}

        [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.UnequipItem))]
        private static class Humanoid_UnequipItem_CustomSlots
        {
            /// <summary>
            /// Returns false to skip the original UnequipItem when the item sits in a custom slot,
            /// and true to let it run otherwise. It walks a snapshot of EquippedItems because
            /// UnequipSlotInternal removes the entry during the loop.
            /// </summary>
            private static bool Prefix(
                Humanoid __instance,
                ItemDrop.ItemData item,
                bool triggerEquipEffects = true)
            {
                EnsureDefinitionsInitialized();
                if (!IsSystemOwner())
                    return true;

                if (!IsValidPlayer(__instance))
                    return true;
                if (item is null)
                    return true;

                foreach (var kvp in GetRuntimeData(__instance).EquippedItems.ToArray())
                {
                    if (!ReferenceEquals(kvp.Value, item))
                        continue;

                    var definition = GetDefinitionBySlotId(kvp.Key);
                    // An entry whose SlotId has no definition is left to the original method.
                    if (definition is null)
                        return true;

                    UnequipSlotInternal(__instance, definition, item, triggerEquipEffects);
                    return false;
                }

                return true;
            }
        }

        [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.IsItemEquiped))]
        private static class Humanoid_IsItemEquiped_CustomSlots
        {
            /// <summary>
            /// Only turns a false result into true for items held in a custom slot; a true result
            /// from the original is never changed.
            /// </summary>
            private static void Postfix(
                Humanoid __instance,
                ItemDrop.ItemData item,
                ref bool __result)
            {
                EnsureDefinitionsInitialized();
                if (!IsSystemOwner())
                    return;

                if (!IsValidPlayer(__instance))
                    return;

                if (__result)
                    return;

                __result = IsItemEquippedInCustomSlot(__instance, item);
            }
        }

        [HarmonyPatch(typeof(Player), nameof(Player.UnequipDeathDropItems))]
        private static class Player_UnequipDeathDropItems_CustomSlots
        {
            /// <summary>
            /// Runs before the original, so custom slot items are unequipped without trigger
            /// effects and their saved GUIDs are cleared before death drops are handled.
            /// </summary>
            private static void Prefix(Player __instance)
            {
                EnsureDefinitionsInitialized();
                if (!IsSystemOwner())
                    return;

                if (__instance == null)
                    return;

                Log("Handling custom slot cleanup on death.");
                UnequipAllCustomSlots(__instance, false);
            }
        }

        [HarmonyPatch(typeof(Inventory), nameof(Inventory.MoveInventoryToGrave))]
        private static class Inventory_MoveInventoryToGrave_CustomSlots
        {
            /// <summary>
            /// Acts only when the inventory being moved is the local player's, and clears custom
            /// slots so moved items do not stay marked as equipped.
            /// </summary>
            private static void Prefix(Inventory __instance, Inventory original)
            {
                EnsureDefinitionsInitialized();
                if (!IsSystemOwner())
                    return;

                Player player = Player.m_localPlayer;

                if (player == null)
                    return;

                if (original is null || !ReferenceEquals(original, player.GetInventory()))
                    return;

                Log("Preparing custom slot items for tombstone transfer.");
                UnequipAllCustomSlots(player, false);
            }
        }

        [HarmonyPatch(typeof(Player), "OnInventoryChanged")]
        private static class Player_OnInventoryChanged_CustomSlots
        {
            /// <summary>
            /// Skipped while the player is loading, when the inventory and custom data may still be
            /// incomplete; otherwise every inventory change revalidates the slots.
            /// </summary>
            private static void Postfix(Player __instance)
            {
                EnsureDefinitionsInitialized();
                if (!IsSystemOwner())
                    return;

                if (__instance == null)
                    return;

                if (__instance.m_isLoading)
                    return;

                RestoreOrValidateCustomSlots(__instance);
            }
        }

        [HarmonyPatch(typeof(Player), nameof(Player.OnSpawned))]
        private static class Player_OnSpawned_CustomSlots
        {
            /// <summary>
            /// Rebuilds the runtime slot from the saved GUID once the player has spawned, which is
            /// what restores a belt after loading a character.
            /// </summary>
            private static void Postfix(Player __instance, bool spawnValkyrie)
            {
                EnsureDefinitionsInitialized();
                if (!IsSystemOwner())
                    return;

                if (__instance == null)
                    return;

                RestoreOrValidateCustomSlots(__instance);
            }
        }

        [HarmonyPatch(typeof(Humanoid), nameof(Humanoid.SetupVisEquipment))]
        private static class Humanoid_SetupVisEquipment_CustomSlots
        {
            /// <summary>
            /// Runs for any humanoid and copies each slot's equipped prefab name and variant, or an
            /// empty name and 0, into visual state. Because GetEquippedItem creates runtime data,
            /// non-player humanoids get an empty entry here as well.
            /// </summary>
            private static void Postfix(Humanoid __instance, VisEquipment visEq, bool isRagdoll)
            {
                if (visEq == null)
                    return;

                EnsureDefinitionsInitialized();
                if (!IsSystemOwner())
                    return;

                for (int i = 0; i < SlotDefinitions.Count; i++)
                {
                    CustomSlotDefinition definition = SlotDefinitions[i];
                    ItemDrop.ItemData item = GetEquippedItem(__instance, definition.SlotId);

                    string prefabName = string.Empty;
                    int variant = 0;

                    if (item != null && item.m_dropPrefab != null)
                    {
                        prefabName = item.m_dropPrefab.name;
                        variant = item.m_variant;
                    }

                    SetCustomVisualState(visEq, definition, prefabName, variant);
                }
            }
        }

        [HarmonyPatch(typeof(VisEquipment), "UpdateEquipmentVisuals")]
        private static class VisEquipment_UpdateEquipmentVisuals_CustomSlots
        {
            /// <summary>
            /// Set by the prefix and cleared by the postfix. They let the UpdateLodgroup finalizer
            /// tell whether the game already refreshed the LOD group during the current visual
            /// update.
            /// </summary>
            internal static VisEquipment _currentVisEquipment;
            internal static bool _updateLodGroup;

            /// <summary>
            /// Prefers networked ZDO values, so remote players show the belt their owner wrote.
            /// Without a ZDO it hashes the local ItemName. For example, ItemName
            /// "ArmorShogunBeltDO" becomes that name's stable hash, and an empty name becomes 0.
            /// </summary>
            private static void Prefix(VisEquipment __instance)
            {
                EnsureDefinitionsInitialized();
                if (!IsSystemOwner())
                    return;

                _currentVisEquipment = __instance;
                _updateLodGroup = false;

                ZNetView nview = GetVisNView(__instance);
                ZDO zdo = nview != null ? nview.GetZDO() : null;

                for (int i = 0; i < SlotDefinitions.Count; i++)
                {
                    CustomSlotDefinition definition = SlotDefinitions[i];

                    int itemHash = 0;
                    int variant = 0;

                    if (zdo != null)
                    {
                        itemHash = zdo.GetInt(
                            definition.VisualItemZdoKey,
                            0);

                        variant = zdo.GetInt(
                            definition.VisualVariantZdoKey,
                            0);
                    }
                    else
                    {
                        VisCustomSlotState state = GetVisualState(__instance, definition.SlotId);

                        if (!string.IsNullOrEmpty(state.ItemName))
                            itemHash = state.ItemName.GetStableHashCode();

                        variant = state.Variant;
                    }

                    if (SetCustomVisualEquipped(
                        __instance,
                        definition,
                        itemHash,
                        variant))
                    {
                        // A change in any one slot is enough to require a single LOD refresh
                        // afterwards.
                        _updateLodGroup = true;
                    }
                }
            }

            /// <summary>
            /// Unlike the other patches, this one does not call EnsureDefinitionsInitialized; it
            /// relies on the prefix of the same update having done so.
            /// </summary>
            private static void Postfix(VisEquipment __instance)
            {
                if (!IsSystemOwner())
                    return;

                // The flag is still set only if the original UpdateEquipmentVisuals did not call
                // UpdateLodgroup itself, because the finalizer clears it when that happens.
                if (_updateLodGroup)
                    CallUpdateLodgroup(__instance);

                _currentVisEquipment = null;
                _updateLodGroup = false;
            }
}

        [HarmonyPatch(typeof(VisEquipment), "UpdateLodgroup")]
        private static class VisEquipment_UpdateLodgroup_CustomSlots
        {
            /// <summary>
            /// A Harmony finalizer runs after UpdateLodgroup even when it throws. Clearing the
            /// pending flag when the refresh was for the VisEquipment currently being updated means
            /// the postfix does not refresh the LOD group a second time.
            /// </summary>
            private static void Finalizer(VisEquipment __instance)
            {
                if (!IsSystemOwner())
                    return;

                if (__instance == VisEquipment_UpdateEquipmentVisuals_CustomSlots._currentVisEquipment)
                    VisEquipment_UpdateEquipmentVisuals_CustomSlots._updateLodGroup = false;
            }
        }
    }
}
