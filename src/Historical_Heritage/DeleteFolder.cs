using System.IO;
using BepInEx;

namespace Historical_Heritage
{
    /// <summary>
    /// Removes the folder that an install under the mod's earlier name left in the plugin folder.
    /// </summary>
    internal static class DeleteFolder
    {
        private const string OldFolderName = "DistantOrigins";

        internal static void Run()
        {
            string path = Path.Combine(Paths.PluginPath, OldFolderName);
            if (!Directory.Exists(path))
                return;

            Directory.Delete(path, true);
            Historical_HeritagePlugin.Historical_HeritageLogger.LogInfo($"Removed old folder: {path}");
        }
    }
}
