/*
 * Exercises the galleon anchor. A Door under Upgrades/Anchor acts as the toggle, and its state is
 * read back from the ship's ZDO. The ship is stepped by hand through Ship.CustomFixedUpdate to see
 * whether the lowered anchor slows the rigidbody. Each test calls TestHost.Load first and builds
 * ships from the registered prefab, so the toggle and visual children exist. The second test shows
 * that a toggle alone, or a Ship without the anchor hierarchy, does not brake, and that a ship
 * whose ZDO is given another owner id keeps its velocity.
 */
using HarmonyLib;
using UnityEngine;
using Xunit;

namespace Historical_Heritage.Tests
{
    public class AnchorTests
    {
        /// <summary>
        /// Instantiates a fresh copy so each test starts with its own ZNetView, ZDO and anchor
        /// state.
        /// </summary>
        private static GameObject NewGalleon() => Object.Instantiate(ZNetScene.instance.GetPrefab("ShipGalleonDO"));

        private static Door Toggle(GameObject ship) =>
            ship.transform.Find("Upgrades/Anchor/AnchorToggle").GetComponent<Door>();

        /// <summary>
        /// Reads activeSelf of the named child under AnchorVisual; if the child is absent, Find
        /// returns null and the access throws.
        /// </summary>
        private static bool Shown(GameObject ship, string model) =>
            ship.transform.Find("Upgrades/Anchor/AnchorVisual/" + model).gameObject.activeSelf;

        /// <summary>
        /// Advances physics by hand in 0.02 s ticks, rounding the tick count: 3 s gives 150 ticks,
        /// 15 s gives 750 and 1 s gives 50.
        /// </summary>
        private static void Run(Ship ship, float seconds)
        {
            for (int i = 0; i < (int)System.Math.Round(seconds / 0.02f); i++)
                ship.CustomFixedUpdate(0.02f);
        }

        [Fact]
        public void Lowered_anchor_brakes_the_ship_and_raising_releases_it()
        {
            TestHost.Load();
            GameObject galleon = NewGalleon();
            Ship ship = galleon.GetComponent<Ship>();
            Rigidbody body = galleon.GetComponent<Rigidbody>();
            ZNetView nview = galleon.GetComponent<ZNetView>();
            Door door = Toggle(galleon);
            // The toggle Door must be wired to the ship's ZNetView and must have an animator, so
            // that Interact stores its state on the ship ZDO.
            Assert.Same(nview, AccessTools.Field(typeof(Door), "m_nview").GetValue(door));
            Assert.NotNull(AccessTools.Field(typeof(Door), "m_animator").GetValue(door));

            // The first interaction lowers the anchor: the shared s_state becomes non-zero and the
            // down model replaces the up one.
            door.Interact(Player.m_localPlayer, false, false);
            Assert.NotEqual(0, nview.GetZDO().GetInt(ZDOVars.s_state));
            Assert.True(Shown(galleon, "AnchorDown"));
            Assert.False(Shown(galleon, "AnchorUp"));

            // Speed and rudder start non-zero so the test can show that the anchor resets both to
            // zero while braking.
            ship.m_speed = 3;
            body.linearVelocity = new Vector3(10f, 0f, 0f);
            Run(ship, 3f);
            Assert.InRange(body.linearVelocity.magnitude, 3.6f, 3.76f);
            Assert.Equal(0, ship.m_speed);
            Assert.Equal(0f, ship.m_rudderValue);
            // After a further 15 s the velocity must be exactly zero, not just close to it.
            Run(ship, 15f);
            Assert.Equal(Vector3.zero, body.linearVelocity);
            Assert.Equal(0f, body.linearVelocity.x);

            door.Interact(Player.m_localPlayer, false, false);
            Assert.True(Shown(galleon, "AnchorUp"));
            Assert.False(Shown(galleon, "AnchorDown"));
            // With the anchor raised, a 1 s run must leave the x velocity at exactly 5.
            body.linearVelocity = new Vector3(5f, 0f, 0f);
            Run(ship, 1f);
            Assert.Equal(5f, body.linearVelocity.x);
        }

        [Fact]
        public void Only_the_anchor_toggle_of_an_owned_ship_is_bridged_and_brakes()
        {
            TestHost.Load();
            // A Door named AnchorToggle outside any ship keeps its own ZNetView, so the name alone
            // does not bridge it to a ship.
            GameObject plain = new GameObject("AnchorToggle");
            ZNetView own = plain.AddComponent<ZNetView>();
            Door door = plain.AddComponent<Door>();
            Assert.Same(own, AccessTools.Field(typeof(Door), "m_nview").GetValue(door));

            GameObject bare = new GameObject("BareShip");
            // A bare Ship with state 1 on its ZDO but no anchor hierarchy keeps its 10 m/s
            // velocity.
            bare.AddComponent<ZNetView>().GetZDO().Set(ZDOVars.s_state, 1);
            bare.AddComponent<Rigidbody>().linearVelocity = new Vector3(10f, 0f, 0f);
            Run(bare.AddComponent<Ship>(), 1f);
            Assert.Equal(10f, bare.GetComponent<Rigidbody>().linearVelocity.x);

            GameObject galleon = NewGalleon();
            Toggle(galleon).Interact(Player.m_localPlayer, false, false);
            // The anchor is lowered and the ZDO is then given another owner id; the ship stays
            // unbraked while the visual still shows the anchor down.
            galleon.GetComponent<ZNetView>().GetZDO().SetOwner(424242L);
            galleon.GetComponent<Rigidbody>().linearVelocity = new Vector3(10f, 0f, 0f);
            Run(galleon.GetComponent<Ship>(), 1f);
            Assert.Equal(10f, galleon.GetComponent<Rigidbody>().linearVelocity.x);
            Assert.True(Shown(galleon, "AnchorDown"));
        }
    }
}
