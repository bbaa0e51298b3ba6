/*
 * Loads the plugin and reads back the content it registered. The reads cover recipes with station,
 * level and costs, and build pieces with categories and hammer placement. They also cover creature
 * drops, a trader listing, ship upgrade materials, map pin sprites, material replacement and a
 * localized slot label. RecipeOf throws on a missing or duplicated recipe. Requirement throws on a
 * duplicated resource and returns the default when the resource is absent.
 */
using System.Linq;
using ItemManager;
using PieceManager;
using ShipUpgrades;
using UnityEngine;
using Xunit;

namespace Historical_Heritage.Tests
{
    public class ContentTests
    {
        private static Recipe RecipeOf(string item) =>
            ObjectDB.instance.m_recipes.Single(recipe => recipe.m_item.name == item);

        private static Piece.Requirement Requirement(Piece.Requirement[] resources, string item) =>
            resources.SingleOrDefault(requirement => requirement.m_resItem.name == item);

        [Fact]
        public void Content_reaches_the_game()
        {
            TestHost.Load();

            Recipe cannonballs = RecipeOf("CannonballIronDO");
            // Cannonballs are crafted 50 per batch at level 1 of the naval workshop, from 2 Iron
            // and 10 Coal.
            Assert.Equal(50, cannonballs.m_amount);
            Assert.Equal("NavalWorkshopDO", cannonballs.m_craftingStation.name);
            Assert.Equal(1, cannonballs.m_minStationLevel);
            Assert.Equal(2, Requirement(cannonballs.m_resources, "Iron").m_amount);
            Assert.Equal(10, Requirement(cannonballs.m_resources, "Coal").m_amount);

            Recipe pickaxe = RecipeOf("PickaxeDualMinerIronDO");
            Assert.Equal("ForgeOfAgesDO", pickaxe.m_craftingStation.name);
            // Iron costs 24 at the first level plus 12 for each further upgrade level.
            Assert.Equal(24, Requirement(pickaxe.m_resources, "Iron").m_amount);
            Assert.Equal(12, Requirement(pickaxe.m_resources, "Iron").m_amountPerLevel);
            Assert.Equal(15, Requirement(pickaxe.m_resources, "FittingsIronDO").m_amount);

            Piece forge = ZNetScene.instance.GetPrefab("ForgeOfAgesDO").GetComponent<Piece>();
            Assert.Equal(15, Requirement(forge.m_resources, "Coal").m_amount);
            // m_recover means the Coal is returned when the forge is removed.
            Assert.True(Requirement(forge.m_resources, "Coal").m_recover);
            Assert.Equal(10, Requirement(forge.m_resources, "Bronze").m_amount);
            Assert.Equal("Distant Origins", forge.m_category);
            Assert.Equal("forge", forge.m_craftingStation.name);
            Assert.Equal("Distant Origins Decor", ZNetScene.instance.GetPrefab("HookahDO").GetComponent<Piece>().m_category);
            PieceTable hammer = ObjectDB.instance.GetItemPrefab("Hammer").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces;
            Assert.Contains(forge.gameObject, hammer.m_pieces);
            // Exact count of the hammer table in this host; any change in the registered pieces
            // breaks this assertion.
            Assert.Equal(24, hammer.m_pieces.Count);

            Assert.NotNull(ObjectDB.instance.GetItemPrefab("ArmorGunjangBeltDO"));
            Assert.NotNull(ZNetScene.instance.GetPrefab("ShipContainerHiddenLargeDO"));
            // Single: each of these creatures carries exactly one drop entry.
            CharacterDrop.Drop wheel = ZNetScene.instance.GetPrefab("gd_king").GetComponent<CharacterDrop>().m_drops.Single();
            Assert.Equal("ShipWheelDO", wheel.m_prefab.name);
            CharacterDrop.Drop rope = ZNetScene.instance.GetPrefab("Serpent").GetComponent<CharacterDrop>().m_drops.Single();
            Assert.Equal("ShipRopeDO", rope.m_prefab.name);
            Item parrot = Item.RegisteredItems.Single(item => item.Prefab.name == "ShipParrotDO");
            Assert.Equal(Trader.Haldor, parrot.Trade.Trader);
            Assert.Equal(250, parrot.Trade.Price);
            Assert.Equal("defeated_eikthyr", parrot.Trade.RequiredGlobalKey);
            // Three registered items in total are sold by Haldor.
            Assert.Equal(3, Item.RegisteredItems.Count(item => item.Trade.Trader == Trader.Haldor));

            Assert.True(ShipUpgradeTable.TryGetMaterial("ShipGalleonSailPurpleDO", out Material purple));
            Assert.Equal("ShipGalleonSailPurpleDO", purple.name);
            // Both patch classes share one sprite dictionary, whose keys are lowercase pin names.
            Assert.Same(WaterContainerSpawner.PinSprites, NavigationMarkPatch.PinSprites);
            Assert.True(NavigationMarkPatch.PinSprites.ContainsKey("mappinshipwreckdo"));
            Assert.Contains(MaterialReplacer.RegisteredObjects, pair => pair.Key == forge.gameObject);
            Assert.Equal("Belt", Localization.instance.Localize("$belt_DO"));
        }
    }
}
