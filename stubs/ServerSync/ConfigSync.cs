// Replacement of the ServerSync library, written from its callers in this project.
// With a single peer the local machine is the source of truth: entries are registered, never overridden.
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;

namespace ServerSync
{
    public abstract class OwnConfigEntryBase
    {
        public abstract ConfigEntryBase BaseConfig { get; }
        public bool SynchronizedConfig = true;
    }

    public class SyncedConfigEntry<T> : OwnConfigEntryBase
    {
        public SyncedConfigEntry(ConfigEntry<T> sourceConfig) => SourceConfig = sourceConfig;

        public readonly ConfigEntry<T> SourceConfig;
        public override ConfigEntryBase BaseConfig => SourceConfig;
    }

    public class ConfigSync
    {
        private readonly List<OwnConfigEntryBase> allConfigs = new();

        public ConfigSync(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string DisplayName;
        public string CurrentVersion;
        public string MinimumRequiredVersion;

        public IReadOnlyList<OwnConfigEntryBase> AllConfigs => allConfigs;
        public OwnConfigEntryBase LockingConfig { get; private set; }

        public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry)
        {
            SyncedConfigEntry<T> synced = allConfigs.OfType<SyncedConfigEntry<T>>().FirstOrDefault(c => c.SourceConfig == configEntry);
            if (synced != null) return synced;
            synced = new SyncedConfigEntry<T>(configEntry);
            allConfigs.Add(synced);
            return synced;
        }

        public SyncedConfigEntry<T> AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig) where T : IConvertible
        {
            if (LockingConfig != null && LockingConfig.BaseConfig != lockingConfig)
                throw new InvalidOperationException($"{Name} already has a locking config entry");
            SyncedConfigEntry<T> synced = AddConfigEntry(lockingConfig);
            LockingConfig = synced;
            return synced;
        }
    }
}
