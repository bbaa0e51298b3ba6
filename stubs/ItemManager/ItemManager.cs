// Replacement of the ItemManager library, written from its callers in this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using HarmonyLib;
using UnityEngine;

namespace ItemManager
{
    public enum Trader { None, Haldor }

    public static class PrefabManager
    {
        private static readonly List<GameObject> prefabs = new List<GameObject>();
        private static readonly Harmony harmony = new Harmony("replacement.itemmanager");

        static PrefabManager()
        {
            harmony.Patch(AccessTools.Method(typeof(ZNetScene), "Awake"),
                prefix: new HarmonyMethod(AccessTools.Method(typeof(PrefabManager), nameof(ZNetSceneAwakePrefix))));
            harmony.Patch(AccessTools.Method(typeof(ObjectDB), "Awake"),
                prefix: new HarmonyMethod(AccessTools.Method(typeof(PrefabManager), nameof(ObjectDBAwakePrefix))),
                postfix: new HarmonyMethod(AccessTools.Method(typeof(PrefabManager), nameof(ObjectDBAwakePostfix))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AssetBundle RegisterAssetBundle(string assetBundleFileName, string folderName = "assets")
        {
            return LoadBundle(Assembly.GetCallingAssembly(), assetBundleFileName, folderName);
        }

        public static GameObject RegisterPrefab(AssetBundle assets, string prefabName)
        {
            GameObject prefab = assets.LoadAsset<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogWarning($"ItemManager: prefab '{prefabName}' is not in bundle '{assets.name}'");
                return null;
            }
            if (!prefabs.Contains(prefab)) prefabs.Add(prefab);
            return prefab;
        }

        internal static AssetBundle LoadBundle(Assembly assembly, string file, string folder)
        {
            AssetBundle loaded = AssetBundle.GetAllLoadedAssetBundles().FirstOrDefault(b => b != null && b.name == file);
            if (loaded != null) return loaded;
            string suffix = "." + folder + "." + file;
            string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(suffix, StringComparison.Ordinal));
            if (resource == null)
                throw new FileNotFoundException($"ItemManager: no embedded resource ending with '{suffix}' in {assembly.GetName().Name}");
            using Stream stream = assembly.GetManifestResourceStream(resource);
            AssetBundle bundle = AssetBundle.LoadFromStream(stream);
            bundle.name = file;
            return bundle;
        }

        private static void AddUnique(List<GameObject> list, GameObject prefab)
        {
            if (prefab != null && !list.Any(p => p != null && p.name == prefab.name)) list.Add(prefab);
        }

        private static void ZNetSceneAwakePrefix(ZNetScene __instance)
        {
            foreach (GameObject prefab in prefabs) AddUnique(__instance.m_prefabs, prefab);
            foreach (Item item in Item.registeredItems) AddUnique(__instance.m_prefabs, item.Prefab);
        }

        private static void ObjectDBAwakePrefix(ObjectDB __instance)
        {
            foreach (Item item in Item.registeredItems) AddUnique(__instance.m_items, item.Prefab);
        }

        private static void ObjectDBAwakePostfix(ObjectDB __instance)
        {
            foreach (Item item in Item.registeredItems.Where(i => i.Prefab != null))
            {
                item.AddRecipes(__instance);
                item.AddDrops();
            }
        }
    }

    public class Item
    {
        internal static readonly List<Item> registeredItems = new List<Item>();
        public static IReadOnlyList<Item> RegisteredItems => registeredItems;

        public GameObject Prefab { get; }
        public int CraftAmount { get; set; } = 1;
        public readonly CraftingStationList Crafting = new CraftingStationList();
        public readonly RequiredResourceList RequiredItems = new RequiredResourceList();
        public readonly RequiredResourceList RequiredUpgradeItems = new RequiredResourceList();
        public readonly Trade Trade = new Trade();
        public readonly DropTargets DropsFrom = new DropTargets();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Item(string assetBundleFileName, string prefabName, string folderName = "assets")
            : this(PrefabManager.LoadBundle(Assembly.GetCallingAssembly(), assetBundleFileName, folderName), prefabName)
        {
        }

        private Item(AssetBundle bundle, string prefabName)
        {
            Prefab = bundle.LoadAsset<GameObject>(prefabName);
            if (Prefab == null) Debug.LogWarning($"ItemManager: item prefab '{prefabName}' is not in bundle '{bundle.name}'");
            registeredItems.Add(this);
        }

        internal void AddRecipes(ObjectDB db)
        {
            if (Crafting.Stations.Count == 0 && RequiredItems.Requirements.Count == 0) return;
            ItemDrop itemDrop = Prefab.GetComponent<ItemDrop>();
            if (itemDrop == null)
            {
                Debug.LogWarning($"ItemManager: '{Prefab.name}' has no ItemDrop, no recipe made");
                return;
            }
            CraftingStationConfig station = Crafting.Stations.FirstOrDefault() ?? new CraftingStationConfig();
            Recipe recipe = ScriptableObject.CreateInstance<Recipe>();
            recipe.name = "Recipe_" + Prefab.name;
            recipe.m_item = itemDrop;
            recipe.m_amount = CraftAmount;
            recipe.m_minStationLevel = station.Level;
            recipe.m_craftingStation = FindStation(station.Station);
            recipe.m_resources = BuildRequirements(db);
            int index = db.m_recipes.FindIndex(r => r != null && r.name == recipe.name);
            if (index >= 0) db.m_recipes[index] = recipe;
            else db.m_recipes.Add(recipe);
        }

        private CraftingStation FindStation(string station)
        {
            if (string.IsNullOrEmpty(station)) return null;
            GameObject prefab = ZNetScene.instance != null ? ZNetScene.instance.GetPrefab(station) : null;
            CraftingStation craftingStation = prefab != null ? prefab.GetComponent<CraftingStation>() : null;
            if (craftingStation == null)
                Debug.LogWarning($"ItemManager: crafting station '{station}' for '{Prefab.name}' not found");
            return craftingStation;
        }

        private Piece.Requirement[] BuildRequirements(ObjectDB db)
        {
            List<string> names = RequiredItems.Requirements.Select(r => r.itemName)
                .Concat(RequiredUpgradeItems.Requirements.Select(r => r.itemName)).Distinct().ToList();
            List<Piece.Requirement> result = new List<Piece.Requirement>();
            foreach (string name in names)
            {
                GameObject resource = db.GetItemPrefab(name);
                ItemDrop resItem = resource != null ? resource.GetComponent<ItemDrop>() : null;
                if (resItem == null)
                {
                    Debug.LogWarning($"ItemManager: required item '{name}' for '{Prefab.name}' not found, skipped");
                    continue;
                }
                result.Add(new Piece.Requirement
                {
                    m_resItem = resItem,
                    m_amount = RequiredItems.Requirements.Where(r => r.itemName == name).Sum(r => r.amount),
                    m_amountPerLevel = RequiredUpgradeItems.Requirements.Where(r => r.itemName == name).Sum(r => r.amount),
                    m_recover = true,
                });
            }
            return result.ToArray();
        }

        internal void AddDrops()
        {
            foreach (DropTarget target in DropsFrom.Drops)
            {
                GameObject creature = ZNetScene.instance != null ? ZNetScene.instance.GetPrefab(target.creature) : null;
                if (creature == null)
                {
                    Debug.LogWarning($"ItemManager: creature '{target.creature}' dropping '{Prefab.name}' not found, skipped");
                    continue;
                }
                CharacterDrop characterDrop = creature.GetComponent<CharacterDrop>();
                if (characterDrop == null) characterDrop = creature.AddComponent<CharacterDrop>();
                CharacterDrop.Drop drop = characterDrop.m_drops.FirstOrDefault(d => d.m_prefab == Prefab);
                if (drop == null)
                {
                    drop = new CharacterDrop.Drop { m_prefab = Prefab };
                    characterDrop.m_drops.Add(drop);
                }
                drop.m_chance = target.chance;
                drop.m_amountMin = target.min;
                drop.m_amountMax = target.max;
            }
        }
    }

    public class CraftingStationConfig
    {
        public string Station;
        public int Level = 1;
    }

    public class CraftingStationList
    {
        public readonly List<CraftingStationConfig> Stations = new List<CraftingStationConfig>();
        public void Add(string customStationName, int level) =>
            Stations.Add(new CraftingStationConfig { Station = customStationName, Level = level });
    }

    public class Requirement
    {
        public string itemName;
        public int amount;
    }

    public class RequiredResourceList
    {
        public readonly List<Requirement> Requirements = new List<Requirement>();
        public void Add(string itemName, int amount, int quality = 0) =>
            Requirements.Add(new Requirement { itemName = itemName, amount = amount });
    }

    public class Trade
    {
        public Trader Trader = Trader.None;
        public int Price;
        public string RequiredGlobalKey = "";
    }

    public class DropTarget
    {
        public string creature;
        public float chance;
        public int min;
        public int max;
    }

    public class DropTargets
    {
        public readonly List<DropTarget> Drops = new List<DropTarget>();
        public void Add(string creatureName, float chance, int min = 1, int max = 1) =>
            Drops.Add(new DropTarget { creature = creatureName, chance = chance, min = min, max = max });
    }
}
