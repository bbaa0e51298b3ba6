/*
 * Verifies that the old cannonball prefab is replaced by the iron one wherever it is loaded. That
 * covers world ZDOs read by ZDOMan.Load, inventories read by Inventory.Load, and a player's
 * default items. Migration goes by stable name hash and keeps the item's stack, quality, variant
 * and crafter; other prefabs are left as they are. If the replacement is absent from ObjectDB, the
 * old item stays and the engine log reports the missing prefab.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Historical_Heritage.Tests
{
    public class MigrationTests
    {
        /// <summary>
        /// Serializes into a ZPackage and loads the result into a new 8 by 4 inventory, the same
        /// path a saved character takes.
        /// </summary>
        private static Inventory SavedAndLoaded(Inventory inventory)
        {
            ZPackage package = new ZPackage();
            inventory.Save(package);
            Inventory loaded = new Inventory("Loaded", null, 8, 4);
            loaded.Load(new ZPackage(package.GetArray()));
            return loaded;
        }

        [Fact]
        public void Old_cannonballs_become_new_ones_in_world_and_inventories()
        {
            TestHost.Load();
            int oldHash = "CannonballBasicDO".GetStableHashCode();
            int newHash = "CannonballIronDO".GetStableHashCode();
            // One old cannonball and one Wood ZDO; after save and reload only the cannonball's
            // prefab hash may change.
            ZDO oldBall = ZDOMan.instance.CreateNewZDO(Vector3.zero, oldHash);
            ZDO wood = ZDOMan.instance.CreateNewZDO(Vector3.zero, "Wood".GetStableHashCode());
            MemoryStream world = new MemoryStream();
            ZDOMan.instance.Save(new BinaryWriter(world));
            world.Position = 0;
            ZDOMan.instance.Load(new BinaryReader(world), 1);

            Assert.Equal(newHash, ZDOMan.instance.GetZDO(oldBall.m_uid).m_prefab);
            Assert.Equal("Wood".GetStableHashCode(), ZDOMan.instance.GetZDO(wood.m_uid).m_prefab);

            // ZDOMan.instance is restored in finally, so later tests keep using the first world
            // after a second ZDOMan is built.
            ZDOMan firstWorld = ZDOMan.instance;
            try
            {
                ZDOMan secondWorld = new ZDOMan();
                ZDO secondBall = secondWorld.CreateNewZDO(Vector3.zero, oldHash);
                world = new MemoryStream();
                secondWorld.Save(new BinaryWriter(world));
                world.Position = 0;
                secondWorld.Load(new BinaryReader(world), 1);
                Assert.Equal(newHash, secondWorld.GetZDO(secondBall.m_uid).m_prefab);
            }
            finally
            {
                ZDOMan.instance = firstWorld;
            }

            Inventory inventory = new Inventory("Saved", null, 8, 4);
            inventory.AddItem(ObjectDB.instance.GetItemPrefab("CannonballBasicDO"), 37);
            inventory.AddItem(ObjectDB.instance.GetItemPrefab("Wood"), 5);
            // The cannonball stack is the first item; its quality, variant and crafter are set so
            // the test can check they survive the swap.
            ItemDrop.ItemData old = inventory.GetAllItems()[0];
            old.m_quality = 2;
            old.m_variant = 1;
            old.m_crafterID = 77L;
            old.m_crafterName = "Gunnar";

            Inventory loaded = SavedAndLoaded(inventory);
            // The stack of 37 and the other fields must carry over unchanged, and Wood keeps its
            // 5.
            ItemDrop.ItemData ball = loaded.GetAllItems().Single(item => item.m_dropPrefab.name == "CannonballIronDO");
            Assert.Equal(37, ball.m_stack);
            Assert.Equal(2, ball.m_quality);
            Assert.Equal(1, ball.m_variant);
            Assert.Equal("Gunnar", ball.m_crafterName);
            Assert.Equal(5, loaded.GetAllItems().Single(item => item.m_dropPrefab.name == "Wood").m_stack);
            Assert.DoesNotContain(loaded.GetAllItems(), item => item.m_dropPrefab.name == "CannonballBasicDO");

            // The object stays inactive while m_defaultItems is set, so the default items are in
            // place before the component wakes on SetActive(true).
            GameObject playerObject = new GameObject("MigratedPlayer");
            playerObject.SetActive(false);
            Player player = playerObject.AddComponent<Player>();
            player.m_defaultItems = new[] { ObjectDB.instance.GetItemPrefab("CannonballBasicDO") };
            playerObject.SetActive(true);
            Assert.Equal("CannonballIronDO", player.GetInventory().GetAllItems().Single().m_dropPrefab.name);
        }

        [Fact]
        public void Migrated_items_stay_and_a_missing_replacement_leaves_the_item()
        {
            TestHost.Load();
            Inventory inventory = new Inventory("Saved", null, 8, 4);
            inventory.AddItem(ObjectDB.instance.GetItemPrefab("CannonballIronDO"), 3);
            // An inventory already holding the new cannonball keeps it as is.
            Assert.Equal("CannonballIronDO", SavedAndLoaded(inventory).GetAllItems().Single().m_dropPrefab.name);

            GameObject replacement = ObjectDB.instance.GetItemPrefab("CannonballIronDO");
            inventory = new Inventory("Saved", null, 8, 4);
            inventory.AddItem(ObjectDB.instance.GetItemPrefab("CannonballBasicDO"), 3);
            // Removes the replacement prefab from ObjectDB to show that a missing target leaves
            // the old item; finally puts it back and rebuilds the registers for other tests.
            ObjectDB.instance.m_items.Remove(replacement);
            ObjectDB.instance.UpdateRegisters();
            try
            {
                Assert.Equal("CannonballBasicDO", SavedAndLoaded(inventory).GetAllItems().Single().m_dropPrefab.name);
                Assert.Contains(TestHost.EngineLog, line => line.Contains("Prefab 'CannonballIronDO' not found in ObjectDB!"));
            }
            finally
            {
                ObjectDB.instance.m_items.Add(replacement);
                ObjectDB.instance.UpdateRegisters();
            }
        }
    }
}
