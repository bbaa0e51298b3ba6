// Replacement of the PieceManager library, written from its callers in this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using HarmonyLib;
using UnityEngine;

namespace PieceManager
{
    public enum CraftingTable { None, Workbench, Forge }

    public class BuildPiece
    {
        private static readonly Harmony harmony = new Harmony("replacement.piecemanager");
        internal static readonly List<BuildPiece> registeredPieces = new List<BuildPiece>();

        public static bool ConfigurationEnabled { get; set; } = true;

        public GameObject Prefab { get; }
        public readonly RequiredItemList RequiredItems = new RequiredItemList();
        public readonly BuildingPieceCategory Category = new BuildingPieceCategory();
        public readonly CraftingStationList Crafting = new CraftingStationList();

        static BuildPiece()
        {
            harmony.Patch(AccessTools.Method(typeof(ZNetScene), "Awake"),
                prefix: new HarmonyMethod(AccessTools.Method(typeof(BuildPiece), nameof(ZNetSceneAwakePrefix))),
                postfix: new HarmonyMethod(AccessTools.Method(typeof(BuildPiece), nameof(ZNetSceneAwakePostfix))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BuildPiece(string assetBundleFileName, string prefabName, string folderName = "assets")
        {
            AssetBundle bundle = LoadBundle(Assembly.GetCallingAssembly(), assetBundleFileName, folderName);
            Prefab = bundle.LoadAsset<GameObject>(prefabName);
            if (Prefab == null) Debug.LogWarning($"PieceManager: piece prefab '{prefabName}' is not in bundle '{assetBundleFileName}'");
            registeredPieces.Add(this);
        }

        private static AssetBundle LoadBundle(Assembly assembly, string file, string folder)
        {
            AssetBundle bundle = AssetBundle.GetAllLoadedAssetBundles().FirstOrDefault(b => b != null && b.name == file);
            if (bundle == null)
            {
                string suffix = "." + folder + "." + file;
                string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(suffix, StringComparison.Ordinal));
                if (resource == null)
                    throw new FileNotFoundException($"PieceManager: no embedded resource ending with '{suffix}' in {assembly.GetName().Name}");
                using Stream stream = assembly.GetManifestResourceStream(resource);
                bundle = AssetBundle.LoadFromStream(stream);
                bundle.name = file;
            }
            return bundle;
        }

        private static void ZNetSceneAwakePrefix(ZNetScene __instance)
        {
            foreach (BuildPiece piece in registeredPieces)
                if (piece.Prefab != null && !__instance.m_prefabs.Any(p => p != null && p.name == piece.Prefab.name))
                    __instance.m_prefabs.Add(piece.Prefab);
        }

        private static void ZNetSceneAwakePostfix(ZNetScene __instance)
        {
            GameObject hammer = __instance.GetPrefab("Hammer");
            ItemDrop hammerDrop = hammer != null ? hammer.GetComponent<ItemDrop>() : null;
            PieceTable table = hammerDrop != null ? hammerDrop.m_itemData.m_shared.m_buildPieces : null;
            foreach (BuildPiece piece in registeredPieces.Where(p => p.Prefab != null))
            {
                piece.Setup(__instance);
                if (table != null && !table.m_pieces.Any(p => p != null && p.name == piece.Prefab.name))
                    table.m_pieces.Add(piece.Prefab);
            }
        }

        private void Setup(ZNetScene scene)
        {
            Piece piece = Prefab.GetComponent<Piece>();
            if (piece == null) piece = Prefab.AddComponent<Piece>();
            List<Piece.Requirement> resources = new List<Piece.Requirement>();
            foreach (RequiredItem required in RequiredItems.Requirements)
            {
                GameObject item = scene.GetPrefab(required.itemName);
                ItemDrop itemDrop = item != null ? item.GetComponent<ItemDrop>() : null;
                if (itemDrop == null)
                {
                    Debug.LogWarning($"PieceManager: required item '{required.itemName}' for '{Prefab.name}' not found, skipped");
                    continue;
                }
                resources.Add(new Piece.Requirement { m_resItem = itemDrop, m_amount = required.amount, m_amountPerLevel = 0, m_recover = required.recover });
            }
            piece.m_resources = resources.ToArray();
            if (Category.Name != null) piece.m_category = Category.Name;
            string stationName = Crafting.StationPrefabName;
            if (stationName != null)
            {
                GameObject station = scene.GetPrefab(stationName);
                piece.m_craftingStation = station != null ? station.GetComponent<CraftingStation>() : null;
                if (piece.m_craftingStation == null)
                    Debug.LogWarning($"PieceManager: crafting station '{stationName}' for '{Prefab.name}' not found");
            }
        }
    }

    public class RequiredItem
    {
        public string itemName;
        public int amount;
        public bool recover;
    }

    public class RequiredItemList
    {
        public readonly List<RequiredItem> Requirements = new List<RequiredItem>();
        public void Add(string itemName, int amount, bool recover) =>
            Requirements.Add(new RequiredItem { itemName = itemName, amount = amount, recover = recover });
    }

    public class BuildingPieceCategory
    {
        public string Name { get; private set; }
        public void Set(string categoryName) => Name = categoryName;
    }

    public class CraftingStationList
    {
        public CraftingTable Table { get; private set; } = CraftingTable.None;
        public void Set(CraftingTable table) => Table = table;

        public string StationPrefabName => Table switch
        {
            CraftingTable.Workbench => "piece_workbench",
            CraftingTable.Forge => "forge",
            _ => null,
        };
    }

    public static class MaterialReplacer
    {
        public enum ShaderType { UseUnityShader }

        private static readonly Dictionary<GameObject, ShaderType> registered = new Dictionary<GameObject, ShaderType>();
        public static IReadOnlyDictionary<GameObject, ShaderType> RegisteredObjects => registered;

        public static void RegisterGameObjectForShaderSwap(GameObject gameObject, ShaderType shaderType)
        {
            if (gameObject == null)
            {
                Debug.LogWarning("PieceManager: null object registered for shader swap, ignored");
                return;
            }
            registered[gameObject] = shaderType;
        }
    }
}
