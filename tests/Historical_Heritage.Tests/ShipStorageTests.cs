/*
 * Checks the galleon's hidden storage. Access points under Interactive/Containers open
 * hidden-container prefabs through the ShipHiddenContainerRoot on the ship, with a separate
 * container for each point and each ship. Open hides the inventory window first and returns the
 * container shown after the interaction, so null means nothing opened.
 */
using UnityEngine;
using Xunit;

namespace Historical_Heritage.Tests
{
    public class ShipStorageTests
    {
        private static ShipHiddenContainerAccessPoint Point(GameObject ship, string name) =>
            ship.transform.Find("Interactive/Containers/" + name).GetComponent<ShipHiddenContainerAccessPoint>();

        private static Container Open(ShipHiddenContainerAccessPoint point, bool hold = false)
        {
            InventoryGui.instance.Hide();
            point.Interact(Player.m_localPlayer, hold, false);
            return InventoryGui.instance.m_currentContainer;
        }

        [Fact]
        public void Container_points_open_their_own_hidden_containers()
        {
            TestHost.Load();
            GameObject prefab = ZNetScene.instance.GetPrefab("ShipGalleonDO");
            Assert.NotNull(prefab.GetComponent<ShipHiddenContainerRoot>());
            // The prefab carries six access points, and an instantiated ship keeps all six.
            Assert.Equal(6, prefab.GetComponentsInChildren<ShipHiddenContainerAccessPoint>().Length);

            GameObject ship = Object.Instantiate(prefab);
            Assert.Equal(6, ship.GetComponentsInChildren<ShipHiddenContainerAccessPoint>().Length);
            Localization.instance.AddWord("piece_chestwood", "Chest");
            Localization.instance.AddWord("piece_container_open", "Open");
            // Hover text combines the localized chest name with the use-key prompt; both words are
            // added to Localization so the expected string is fixed.
            Assert.Equal("Chest\n[<color=yellow><b>$KEY_Use</b></color>] Open", Point(ship, "ContainerLarge_1").GetHoverText());

            Container large = Open(Point(ship, "ContainerLarge_1"));
            Assert.StartsWith("ShipContainerHiddenLargeDO", large.name);
            // A large point opens a 6 by 4 container, and opening it again returns the same
            // instance rather than a new one.
            Assert.Equal(6, large.GetInventory().GetWidth());
            Assert.Equal(4, large.GetInventory().GetHeight());
            Assert.Same(large, Open(Point(ship, "ContainerLarge_1")));

            Container small = Open(Point(ship, "ContainerSmall_1"));
            Assert.StartsWith("ShipContainerHiddenSmallDO", small.name);
            // A hold interaction on a point opens nothing.
            Assert.Null(Open(Point(ship, "ContainerSmall_1"), hold: true));

            GameObject second = Object.Instantiate(prefab);
            // Another ship instance has its own container for the same point name.
            Assert.NotSame(large, Open(Point(second, "ContainerLarge_1")));
        }

        [Fact]
        public void Failures_open_nothing()
        {
            TestHost.Load();
            GameObject loose = new GameObject("ContainerLarge_1");
            // An access point with no ship root above it opens nothing.
            Assert.Null(Open(loose.AddComponent<ShipHiddenContainerAccessPoint>()));

            GameObject ship = Object.Instantiate(ZNetScene.instance.GetPrefab("ShipGalleonDO"));
            // A storage definition naming an unregistered prefab must fail without opening
            // anything.
            var missing = new ShipHiddenContainerSystem.StorageDef(9, "Interactive", "MissingPrefabDO", "missing_link", "$piece_chestwood");
            InventoryGui.instance.Hide();
            ship.GetComponent<ShipHiddenContainerRoot>().OpenStorage(missing, Player.m_localPlayer, ship.transform);
            Assert.Null(InventoryGui.instance.m_currentContainer);
        }
    }
}
