using System;
using System.Linq;
using BepInEx.Configuration;

namespace Historical_Heritage
{
    /// <summary>
    /// Keeps the mod version in the config file. A file written by another version has every other
    /// entry bound so far reset to its default.
    /// </summary>
    internal static class ConfigVersionManager
    {
        internal static void Initialize(string modName, string modVersion, ConfigFile config, Action onReset)
        {
            ConfigEntry<string> version = config.Bind("Config Version", "Version", "",
                $"Version of {modName} that wrote this file. Do not edit.");
            if (version.Value == modVersion)
                return;

            foreach (ConfigEntryBase entry in config.Select(pair => pair.Value).ToList())
            {
                if (entry != version)
                    entry.BoxedValue = entry.DefaultValue;
            }

            version.Value = modVersion;
            config.Save();
            onReset?.Invoke();
        }
    }
}
