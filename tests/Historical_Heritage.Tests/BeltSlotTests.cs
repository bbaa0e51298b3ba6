/*
 * Checks the belt slot. Belts are Utility items that equip into a separate slot beside a regular
 * utility item. The equipped belt is tracked by a GUID stored in both the item's and the player's
 * custom data. That record drives restore on spawn, unequip on death or grave, the ZDO visual hash
 * and the extended-inventory slot. Tests create players through TestHost, give them items by
 * prefab name, and use a generated Utility ring to occupy the normal utility slot.
 */
using System.Linq;
using AzuExtendedPlayerInventory;
using HarmonyLib;
using UnityEngine;
using Xunit;

namespace Historical_Heritage.Tests
{
    public class BeltSlotTests
    {
        /// <summary>
        /// ZDO key under which the equipped belt's prefab hash is stored; 0 means no belt visual.
        /// </summary>
        private static readonly int BeltVisualKey = "DO_CustomSlotVisual_belt".GetStableHashCode();

        /// <summary>
        /// Creates and registers a minimal Utility item the first time; later calls find it in
        /// ObjectDB, so repeated tests do not register duplicates.
        /// </summary>
        private static GameObject UtilityPrefab()
        {
            GameObject prefab = ObjectDB.instance.GetItemPrefab("UtilityRingTest");
            if (prefab != null)
                return prefab;

            prefab = new GameObject("UtilityRingTest");
            prefab.AddComponent<ItemDrop>().m_itemData.m_shared.m_itemType = ItemDrop.ItemData.ItemType.Utility;
            ObjectDB.instance.m_items.Add(prefab);
            ObjectDB.instance.UpdateRegisters();
            return prefab;
        }

        private static ItemDrop.ItemData Give(Player player, string prefabName)
        {
            GameObject prefab = prefabName == "UtilityRingTest" ? UtilityPrefab() : ObjectDB.instance.GetItemPrefab(prefabName);
            player.GetInventory().AddItem(prefab, 1);
            // Takes the last matching entry, so a player already holding the same prefab gets the
            // newly added copy.
            return player.GetInventory().GetAllItems().Last(item => item.m_dropPrefab.name == prefabName);
        }

        [Fact]
        public void Belt_equips_into_its_own_slot_and_is_restored_on_spawn()
        {
            TestHost.Load();
            Player player = TestHost.NewPlayer("BeltPlayer");
            ItemDrop.ItemData ring = Give(player, "UtilityRingTest");
            ItemDrop.ItemData belt = Give(player, "ArmorGunjangBeltDO");

            // The ring is equipped first, so the belt, also of type Utility, must go to its own
            // slot instead of replacing the ring.
            Assert.True(player.EquipItem(ring));
            Assert.True(player.EquipItem(belt));

            Assert.True(player.IsItemEquiped(belt));
            Assert.True(belt.m_equipped);
            Assert.True(player.IsItemEquiped(ring));
            Assert.Equal(ItemDrop.ItemData.ItemType.Utility, belt.m_shared.m_itemType);
            // The GUID written on the belt must match the player's DO_Equipped_belt entry; that
            // pairing is what spawn uses to find the item again.
            string guid = belt.m_customData["DO_CustomSlotGuid"];
            Assert.Equal(guid, player.m_customData["DO_Equipped_belt"]);

            // Round trip through Save and Load into a second player, then OnSpawned, which must
            // re-equip the belt from the stored GUID.
            ZPackage saved = new ZPackage();
            player.Save(saved);
            Player next = TestHost.NewPlayer("NextPlayer");
            next.Load(new ZPackage(saved.GetArray()));
            next.OnSpawned(false);

            ItemDrop.ItemData restored = next.GetInventory().GetAllItems().Single(item => item.m_dropPrefab.name == "ArmorGunjangBeltDO");
            Assert.True(next.IsItemEquiped(restored));
            Assert.True(restored.m_equipped);
        }

        [Fact]
        public void Unequip_and_replace_clear_the_slot_its_guid_and_effect()
        {
            TestHost.Load();
            Player player = TestHost.NewPlayer("UnequipPlayer");
            ItemDrop.ItemData first = Give(player, "ArmorGunjangBeltDO");
            ItemDrop.ItemData second = Give(player, "ArmorShogunBeltDO");
            StatusEffect effect = ScriptableObject.CreateInstance<StatusEffect>();
            effect.name = effect.m_name = "SE_BeltTest";
            first.m_shared.m_equipStatusEffect = effect;

            // Equipping the same belt twice must neither toggle it off nor stack its status
            // effect; exactly one instance remains.
            player.EquipItem(first);
            player.EquipItem(first);
            Assert.True(player.GetSEMan().HaveStatusEffect(effect.NameHash()));
            Assert.Single(player.GetSEMan().GetStatusEffects(), se => se.NameHash() == effect.NameHash());

            // A second belt replaces the first: the first belt's equip effect is removed and the
            // player record now holds the second belt's GUID.
            player.EquipItem(second);
            Assert.False(first.m_equipped);
            Assert.False(player.GetSEMan().HaveStatusEffect(effect.NameHash()));
            Assert.Equal(second.m_customData["DO_CustomSlotGuid"], player.m_customData["DO_Equipped_belt"]);

            // Unequipping removes the key altogether rather than leaving an empty value.
            player.UnequipItem(second);
            Assert.False(player.IsItemEquiped(second));
            Assert.False(player.m_customData.ContainsKey("DO_Equipped_belt"));
        }

        [Fact]
        public void Death_and_grave_unequip_the_belt_first()
        {
            TestHost.Load();
            Player player = TestHost.NewPlayer("DeathPlayer");
            ItemDrop.ItemData belt = Give(player, "ArmorDaoweiBeltDO");
            player.EquipItem(belt);

            // Death-drop unequip must release the belt and clear its record.
            player.UnequipDeathDropItems();
            Assert.False(player.IsItemEquiped(belt));
            Assert.False(player.m_customData.ContainsKey("DO_Equipped_belt"));

            Player local = Player.m_localPlayer;
            ItemDrop.ItemData localBelt = Give(local, "ArmorCaptainBeltDO");
            local.EquipItem(localBelt);
            // Moving the local player's inventory into a grave must also unequip the belt and drop
            // the record.
            Inventory grave = new Inventory("Grave", null, 8, 4);
            grave.MoveInventoryToGrave(local.GetInventory());
            Assert.False(localBelt.m_equipped);
            Assert.False(local.m_customData.ContainsKey("DO_Equipped_belt"));
        }

        [Fact]
        public void Belt_visual_is_written_to_the_zdo_and_attached()
        {
            TestHost.Load();
            Player player = TestHost.NewPlayer("VisualPlayer");
            VisEquipment vis = player.GetComponent<VisEquipment>();
            ZDO zdo = player.GetComponent<ZNetView>().GetZDO();
            ItemDrop.ItemData belt = Give(player, "ArmorBashradBeltDO");

            player.EquipItem(belt);
            // UpdateEquipmentVisuals is private, so it is invoked by reflection to push the
            // equipment change into the ZDO and the attached models.
            AccessTools.Method(typeof(VisEquipment), "UpdateEquipmentVisuals").Invoke(vis, null);
            Assert.Equal("ArmorBashradBeltDO".GetStableHashCode(), zdo.GetInt(BeltVisualKey));
            // The attached model is found as an ItemDrop child whose name starts with the prefab
            // name, since instantiated copies get a suffix.
            Assert.NotNull(player.transform.GetComponentsInChildren<ItemDrop>().FirstOrDefault(drop => drop.name.StartsWith("ArmorBashradBeltDO")));

            player.UnequipItem(belt);
            AccessTools.Method(typeof(VisEquipment), "UpdateEquipmentVisuals").Invoke(vis, null);
            // After unequipping, the hash is back to 0 and the attached model is gone.
            Assert.Equal(0, zdo.GetInt(BeltVisualKey));
            Assert.Null(player.transform.GetComponentsInChildren<ItemDrop>().FirstOrDefault(drop => drop.name.StartsWith("ArmorBashradBeltDO")));
        }

        [Fact]
        public void Saved_guid_of_a_missing_item_is_cleared()
        {
            TestHost.Load();
            Player player = TestHost.NewPlayer("MissingPlayer");
            // A GUID that matches no inventory item must be dropped from custom data on spawn.
            player.m_customData["DO_Equipped_belt"] = "0123456789abcdef0123456789abcdef";

            player.OnSpawned(false);

            Assert.False(player.m_customData.ContainsKey("DO_Equipped_belt"));
        }

        [Fact]
        public void Extended_inventory_slot_shows_the_equipped_belt()
        {
            TestHost.Load();
            // The slot registered with the extended inventory API under the $belt_DO label; Single
            // fails if it is missing or added twice.
            API.Slot slot = API.Slots.Single(added => added.Name == "$belt_DO");
            Player player = TestHost.NewPlayer("SlotPlayer");
            ItemDrop.ItemData ring = Give(player, "UtilityRingTest");
            ItemDrop.ItemData belt = Give(player, "ArmorCrusaderBeltDO");

            // IsValid accepts belts and refuses the plain Utility ring, and GetItem returns null
            // until a belt is equipped.
            Assert.True(slot.IsValid(belt));
            Assert.False(slot.IsValid(ring));
            Assert.Null(slot.GetItem(player));
            player.EquipItem(belt);
            Assert.Same(belt, slot.GetItem(player));
        }
    }
}
