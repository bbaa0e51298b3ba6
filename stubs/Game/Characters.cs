// Stand-in for the host game's own assembly, written for this project: characters, equipment, status effects, visible equipment.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Character : MonoBehaviour
{
    protected SEMan m_seman;

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void Awake()
    {
        m_seman = new SEMan();
    }

    public SEMan GetSEMan() => m_seman ??= new SEMan();
}

public class Humanoid : Character
{
    public GameObject[] m_defaultItems = new GameObject[0];
    public EffectList m_equipEffects = new EffectList();
    protected Inventory m_inventory = new Inventory("Inventory", null, 8, 4);
    protected VisEquipment m_visEquipment;
    protected ItemDrop.ItemData m_rightItem;
    protected ItemDrop.ItemData m_leftItem;
    protected ItemDrop.ItemData m_chestItem;
    protected ItemDrop.ItemData m_legItem;
    protected ItemDrop.ItemData m_helmetItem;
    protected ItemDrop.ItemData m_shoulderItem;
    protected ItemDrop.ItemData m_utilityItem;

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Awake()
    {
        base.Awake();
        m_visEquipment = GetComponent<VisEquipment>();
    }

    public Inventory GetInventory() => m_inventory;

    public void GiveDefaultItems()
    {
        foreach (GameObject prefab in m_defaultItems)
        {
            if (prefab == null) continue;
            ItemDrop.ItemData item = m_inventory.AddItem(prefab, 1);
            if (item != null && m_inventory.ContainsItem(item)) EquipItem(item, false);
        }
    }

    protected ItemDrop.ItemData[] EquippedSlotItems() =>
        new[] { m_rightItem, m_leftItem, m_chestItem, m_legItem, m_helmetItem, m_shoulderItem, m_utilityItem }
            .Where(item => item != null).Distinct().ToArray();

    private void Swap(ref ItemDrop.ItemData slot, ItemDrop.ItemData item, bool effects)
    {
        UnequipItem(slot, effects);
        slot = item;
    }

    // Equips by item type; a type without a slot takes none, and the call still succeeds.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool EquipItem(ItemDrop.ItemData item, bool triggerEquipEffects = true)
    {
        if (item == null) return false;
        if (IsItemEquiped(item)) return true;
        if (!m_inventory.ContainsItem(item)) return false;
        switch (item.m_shared.m_itemType)
        {
            case ItemDrop.ItemData.ItemType.OneHandedWeapon: Swap(ref m_rightItem, item, triggerEquipEffects); break;
            case ItemDrop.ItemData.ItemType.Shield: Swap(ref m_leftItem, item, triggerEquipEffects); break;
            case ItemDrop.ItemData.ItemType.Chest: Swap(ref m_chestItem, item, triggerEquipEffects); break;
            case ItemDrop.ItemData.ItemType.Legs: Swap(ref m_legItem, item, triggerEquipEffects); break;
            case ItemDrop.ItemData.ItemType.Helmet: Swap(ref m_helmetItem, item, triggerEquipEffects); break;
            case ItemDrop.ItemData.ItemType.Shoulder: Swap(ref m_shoulderItem, item, triggerEquipEffects); break;
            case ItemDrop.ItemData.ItemType.Utility: Swap(ref m_utilityItem, item, triggerEquipEffects); break;
            default: break;
        }
        item.m_equipped = IsItemEquiped(item);
        SetupEquipment();
        if (triggerEquipEffects) TriggerEquipEffect(item);
        return true;
    }

    private static bool Clear(ref ItemDrop.ItemData slot, ItemDrop.ItemData item)
    {
        if (!ReferenceEquals(slot, item)) return false;
        slot = null;
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UnequipItem(ItemDrop.ItemData item, bool triggerEquipEffects = true)
    {
        if (item == null) return;
        bool found = Clear(ref m_rightItem, item) | Clear(ref m_leftItem, item) | Clear(ref m_chestItem, item) |
                     Clear(ref m_legItem, item) | Clear(ref m_helmetItem, item) | Clear(ref m_shoulderItem, item) |
                     Clear(ref m_utilityItem, item);
        if (!found) return;
        item.m_equipped = IsItemEquiped(item);
        SetupEquipment();
        if (triggerEquipEffects) TriggerEquipEffect(item);
    }

    public void UnequipAllItems()
    {
        foreach (ItemDrop.ItemData item in EquippedSlotItems()) UnequipItem(item, false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsItemEquiped(ItemDrop.ItemData item) => item != null && Array.IndexOf(EquippedSlotItems(), item) >= 0;

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void SetupEquipment()
    {
        if (m_visEquipment != null) SetupVisEquipment(m_visEquipment, false);
    }

    // Hands the equipped items' prefab names to the visible equipment.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetupVisEquipment(VisEquipment visEq, bool isRagdoll)
    {
        if (visEq == null) return;
        visEq.SetRightItem(PrefabName(m_rightItem));
        visEq.SetLeftItem(PrefabName(m_leftItem), m_leftItem?.m_variant ?? 0);
        visEq.SetChestItem(PrefabName(m_chestItem));
        visEq.SetLegItem(PrefabName(m_legItem));
        visEq.SetHelmetItem(PrefabName(m_helmetItem));
        visEq.SetShoulderItem(PrefabName(m_shoulderItem), m_shoulderItem?.m_variant ?? 0);
        visEq.SetUtilityItem(PrefabName(m_utilityItem));
    }

    private static string PrefabName(ItemDrop.ItemData item) => item != null && item.m_dropPrefab != null ? item.m_dropPrefab.name : "";

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void TriggerEquipEffect(ItemDrop.ItemData item)
    {
        if (item != null) m_equipEffects.Create(transform.position, transform.rotation);
    }
}

public class Player : Humanoid
{
    public static Player m_localPlayer;
    public Dictionary<string, string> m_customData = new Dictionary<string, string>();
    public bool m_isLoading;

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Awake()
    {
        base.Awake();
        m_inventory.m_onChanged = OnInventoryChanged;
        GiveDefaultItems();
        if (m_localPlayer == null) m_localPlayer = this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnSpawned(bool spawnValkyrie)
    {
        SetupEquipment();
    }

    // Equipped items that left the inventory are unequipped.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnInventoryChanged()
    {
        if (m_isLoading) return;
        foreach (ItemDrop.ItemData item in EquippedSlotItems())
            if (!m_inventory.ContainsItem(item)) UnequipItem(item, false);
    }

    // Everything equipped goes to the grave on death.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UnequipDeathDropItems()
    {
        UnequipAllItems();
    }

    /// <summary>
    /// This save holds only the custom data and the inventory. The game's player save writes a
    /// format number and many other fields first, so bytes from this stub do not match a real
    /// player save.
    /// </summary>
    public void Save(ZPackage pkg)
    {
        pkg.Write(m_customData.Count);
        foreach (KeyValuePair<string, string> pair in m_customData)
        {
            pkg.Write(pair.Key);
            pkg.Write(pair.Value);
        }
        m_inventory.Save(pkg);
    }

    public void Load(ZPackage pkg)
    {
        m_isLoading = true;
        try
        {
            m_customData.Clear();
            for (int n = pkg.ReadInt(); n > 0; n--) m_customData[pkg.ReadString()] = pkg.ReadString();
            m_inventory.Load(pkg);
        }
        finally
        {
            m_isLoading = false;
        }
    }
}

public class SEMan
{
    private readonly List<StatusEffect> m_statusEffects = new List<StatusEffect>();

    /// <summary>
    /// The stub stores the caller's own instance and ignores resetTime, so an effect already
    /// present comes back unchanged. The game's manager adds a clone of the effect, and when
    /// resetTime is set it restarts the timer of the effect it already has.
    /// </summary>
    public StatusEffect AddStatusEffect(StatusEffect statusEffect, bool resetTime = false)
    {
        if (statusEffect == null) return null;
        StatusEffect have = GetStatusEffect(statusEffect.NameHash());
        if (have != null) return have;
        m_statusEffects.Add(statusEffect);
        return statusEffect;
    }

    public bool RemoveStatusEffect(int nameHash, bool quiet = false) => m_statusEffects.RemoveAll(se => se.NameHash() == nameHash) > 0;
    public bool HaveStatusEffect(int nameHash) => GetStatusEffect(nameHash) != null;
    public StatusEffect GetStatusEffect(int nameHash) => m_statusEffects.Find(se => se.NameHash() == nameHash);
    public List<StatusEffect> GetStatusEffects() => m_statusEffects;
}

public class StatusEffect : ScriptableObject
{
    public string m_name = "";

    public int NameHash() => m_name.GetStableHashCode();
}

[Serializable]
public class EffectList
{
    public EffectData[] m_effectPrefabs = new EffectData[0];

    [Serializable]
    public class EffectData
    {
        public GameObject m_prefab;
        public bool m_enabled = true;
    }

    public GameObject[] Create(Vector3 basePos, Quaternion baseRot, Transform baseParent = null)
    {
        var made = new List<GameObject>();
        foreach (EffectData effect in m_effectPrefabs)
        {
            if (effect == null || !effect.m_enabled || effect.m_prefab == null) continue;
            GameObject go = UnityEngine.Object.Instantiate(effect.m_prefab, basePos, baseRot);
            if (baseParent != null) go.transform.SetParent(baseParent);
            made.Add(go);
        }
        return made.ToArray();
    }
}

public class VisEquipment : MonoBehaviour
{
    private ZNetView m_nview;
    private LODGroup m_lodGroup;
    private readonly Dictionary<string, (string name, int variant)> m_slots = new Dictionary<string, (string, int)>();
    private readonly Dictionary<string, Attached> m_attached = new Dictionary<string, Attached>();

    private sealed class Attached
    {
        public int m_hash;
        public int m_variant;
        public List<GameObject> m_instances;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        m_nview = GetComponentInParent<ZNetView>();
        m_lodGroup = GetComponentInChildren<LODGroup>();
    }

    public void SetRightItem(string name) => SetItem("right", name, 0);
    public void SetLeftItem(string name, int variant) => SetItem("left", name, variant);
    public void SetChestItem(string name) => SetItem("chest", name, 0);
    public void SetLegItem(string name) => SetItem("legs", name, 0);
    public void SetHelmetItem(string name) => SetItem("helmet", name, 0);
    public void SetShoulderItem(string name, int variant) => SetItem("shoulder", name, variant);
    public void SetUtilityItem(string name) => SetItem("utility", name, 0);
    /// <summary>
    /// Slot choices stay in this dictionary and are never written to the network view's data. The
    /// game's setters store them there when this peer owns the object, so this stub shares nothing
    /// between peers.
    /// </summary>
    public void SetItem(string slot, string name, int variant) => m_slots[slot] = (name ?? "", variant);

    // The game's plain part of a frame: attaches what changed in its own slots.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateEquipmentVisuals()
    {
        bool changed = false;
        foreach (KeyValuePair<string, (string name, int variant)> slot in m_slots)
        {
            int hash = slot.Value.name.Length == 0 ? 0 : slot.Value.name.GetStableHashCode();
            if (!m_attached.TryGetValue(slot.Key, out Attached current)) m_attached[slot.Key] = current = new Attached();
            if (current.m_hash == hash && current.m_variant == slot.Value.variant) continue;
            if (current.m_instances != null)
                foreach (GameObject go in current.m_instances)
                {
                    if (go == null) continue;
                    if (m_lodGroup != null) Utils.RemoveFromLodgroup(m_lodGroup, go);
                    UnityEngine.Object.Destroy(go);
                }
            current.m_hash = hash;
            current.m_variant = slot.Value.variant;
            current.m_instances = hash != 0 ? AttachArmor(hash, slot.Value.variant) : null;
            changed = true;
        }
        if (changed) UpdateLodgroup();
    }

    // Puts a copy of the item's prefab under this object.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private List<GameObject> AttachArmor(int itemHash, int variant)
    {
        GameObject prefab = ObjectDB.instance != null ? ObjectDB.instance.GetItemPrefab(itemHash) : null;
        if (prefab == null) return null;
        // The stub parents one copy of the whole prefab to this object's root. The game's version
        // places the item's model on the character's bones or skinned mesh.
        GameObject go = UnityEngine.Object.Instantiate(prefab, transform.position, transform.rotation);
        go.transform.SetParent(transform);
        return new List<GameObject> { go };
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateLodgroup()
    {
        if (m_lodGroup == null) return;
        m_lodGroup.SetLODs(new[] { new LOD { renderers = GetComponentsInChildren<Renderer>() } });
    }
}

public static class Utils
{
    public static string GetPrefabName(GameObject go)
    {
        int clone = go.name.IndexOf("(Clone)", StringComparison.Ordinal);
        return clone >= 0 ? go.name.Substring(0, clone) : go.name;
    }

    public static void RemoveFromLodgroup(LODGroup lodGroup, GameObject go)
    {
        Renderer[] gone = go.GetComponentsInChildren<Renderer>();
        LOD[] lods = lodGroup.GetLODs();
        for (int i = 0; i < lods.Length; i++)
            lods[i].renderers = (lods[i].renderers ?? new Renderer[0]).Where(r => Array.IndexOf(gone, r) < 0).ToArray();
        lodGroup.SetLODs(lods);
    }
}
