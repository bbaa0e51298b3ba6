// The start: does the mod loader's part (paths, loading the plug-in) and the host game's part (its world
// objects and the few vanilla prefabs the plug-in's content refers to), no more.
using System;
using System.IO;
using BepInEx;
using Historical_Heritage;
using UnityEngine;

public static class Host
{
    public static Historical_HeritagePlugin Plugin { get; private set; }

    /// <summary>
    /// Loads the plug-in under root/BepInEx as the mod loader does, then wakes the game's prefab
    /// registry and item database.
    /// </summary>
    public static Historical_HeritagePlugin Start(string root)
    {
        // Paths must point here before the plug-in is created, because the plug-in base
        // constructor builds its .cfg path from Paths.ConfigPath; set later, the config would land
        // under the default root beside the executable.
        Paths.SetPaths(Path.Combine(root, "BepInEx"));
        Directory.CreateDirectory(Paths.ConfigPath);
        Directory.CreateDirectory(Paths.PluginPath);

        new ZDOMan();
        GameObject main = new GameObject("_GameMain");
        // Kept inactive so ZNetScene and ObjectDB do not wake as they are added. They wake only
        // when it is activated at the end, after the vanilla prefabs are in place and after the
        // plug-in, whose Awake runs at once on its active object.
        main.SetActive(false);
        ZNetScene scene = main.AddComponent<ZNetScene>();
        ObjectDB db = main.AddComponent<ObjectDB>();
        new GameObject("_GUI").AddComponent<InventoryGui>();
        AddVanillaPrefabs(scene, db);
        new GameObject("Player").AddComponent<Player>();

        Plugin = new GameObject("BepInEx_Manager").AddComponent<Historical_HeritagePlugin>();
        main.SetActive(true);
        return Plugin;
    }

    /// <summary>
    /// Each listed name becomes an ItemDrop prefab known to both the scene and the item database;
    /// the two crafting stations and the two creatures go into the scene only, as prefabs the
    /// plug-in's content can find by name.
    /// </summary>
    private static void AddVanillaPrefabs(ZNetScene scene, ObjectDB db)
    {
        foreach (string name in new[]
                 {
                     "Iron", "Coal", "Wood", "Hammer", "AskHide", "Barley", "BarrelRings", "BlackMetal", "Blackwood",
                     "Bronze", "BronzeNails", "Carapace", "CeramicPlate", "Chain", "Crystal", "DeerHide", "ElderBark",
                     "Feathers", "FineWood", "FlametalNew", "Flint", "Grausten", "Guck", "HardAntler", "IronNails",
                     "JuteRed", "Lantern", "LeatherScraps", "LinenThread", "LoxPelt", "MeadPoisonResist",
                     "MushroomYellow", "Needle", "Obsidian", "Ooze", "Resin", "RoundLog", "Ruby", "ScaleHide", "Silver",
                     "SilverNecklace", "Stone", "SulfurStone", "SurtlingCore", "Tar", "Thistle", "TrollHide",
                     "TrophyLeech", "TrophySerpent", "Wisp", "WolfPelt", "YggdrasilWood"
                 })
        {
            GameObject item = new GameObject(name);
            item.AddComponent<ItemDrop>();
            scene.m_prefabs.Add(item);
            db.m_items.Add(item);
        }

        // Find cannot miss, since "Hammer" is in the list above; the new PieceTable becomes the
        // table that the hammer's shared item data holds its build pieces in.
        GameObject hammer = db.m_items.Find(item => item.name == "Hammer");
        hammer.GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces = hammer.AddComponent<PieceTable>();

        foreach ((string name, string title) in new[] { ("forge", "$piece_forge"), ("piece_workbench", "$piece_workbench") })
        {
            GameObject station = new GameObject(name);
            station.AddComponent<CraftingStation>().m_name = title;
            scene.m_prefabs.Add(station);
        }

        foreach (string name in new[] { "gd_king", "Serpent" })
        {
            GameObject creature = new GameObject(name);
            creature.AddComponent<CharacterDrop>();
            scene.m_prefabs.Add(creature);
        }
    }

    public static void Main(string[] args)
    {
        // With no argument the root is "run" under the working directory, made absolute first.
        Start(Path.GetFullPath(args.Length > 0 ? args[0] : "run"));
        Console.WriteLine($"Registered: {ZNetScene.instance.m_prefabs.Count} prefabs, " +
                          $"{ObjectDB.instance.m_items.Count} items, {ObjectDB.instance.m_recipes.Count} recipes");

        string line;
        // Reads commands until end of input, where ReadLine returns null, and prints every output
        // line that Terminal.RunLine gives for each command.
        while ((line = Console.ReadLine()) != null)
        {
            foreach (string output in Terminal.RunLine(line))
                Console.WriteLine(output);
        }
    }
}
