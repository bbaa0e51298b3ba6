/*
 * Builds a temporary game folder under the system temp directory, seeds it with an old plugin file
 * and an older config, redirects Unity and BepInEx logging into two in-memory lists, then starts
 * the host there. All of this runs in the static constructor on first use of any member, so
 * calling the empty Load is enough to trigger it. Test parallelization is disabled, so tests never
 * touch the shared host and lists at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BepInEx;
using BepInEx.Logging;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Historical_Heritage.Tests
{
    /// <summary>
    /// Loads the plug-in once per test run, through the example's host steps, into a temporary
    /// folder that holds an install of an older version (its old plugin folder and its config file)
    /// beside the extended-inventory mod.
    /// </summary>
    internal static class TestHost
    {
        /// <summary>
        /// The Guid suffix gives each run its own folder, so files left by an earlier run never mix
        /// with this one.
        /// </summary>
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "hh-tests-" + Guid.NewGuid().ToString("N"));
        internal static readonly List<string> EngineLog = new List<string>();
        internal static readonly List<string> ModLog = new List<string>();
        internal static string ConfigFilePath => Path.Combine(Paths.ConfigPath, "Solrirex.Historical_Heritage.cfg");

        static TestHost()
        {
            string bepInEx = Path.Combine(Root, "BepInEx");
            Directory.CreateDirectory(Path.Combine(bepInEx, "plugins", "DistantOrigins"));
            File.WriteAllText(Path.Combine(bepInEx, "plugins", "DistantOrigins", "DistantOrigins.dll"), "old");
            Directory.CreateDirectory(Path.Combine(bepInEx, "config"));
            // The plug-in starts with an existing config whose Version is 2.0.0 and whose ship
            // parrot is Off.
            File.WriteAllText(Path.Combine(bepInEx, "config", "Solrirex.Historical_Heritage.cfg"),
                "[Config Version]\nVersion = 2.0.0\n\n[Ship - Upgrades]\nEnable Ship Parrot = Off\n");

            // These are set before Host.Start so the flag is already set and messages written
            // during startup are recorded.
            AzuExtendedPlayerInventory.API.Present = true;
            Debug.unityLogger.logHandler = new RecordingLogHandler();
            BepInEx.Logging.Logger.Listeners.Add(new RecordingLogListener());
            Host.Start(Root);
        }

        internal static Historical_HeritagePlugin Plugin => Host.Plugin;

        internal static void Load()
        {
        }

        internal static Player NewPlayer(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<ZNetView>();
            go.AddComponent<VisEquipment>();
            return go.AddComponent<Player>();
        }

        internal static bool WaitFor(Func<bool> condition)
        {
            // Polls every 50 ms until the condition holds, and returns false after 15 seconds
            // instead of throwing.
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                System.Threading.Thread.Sleep(50);
            }
            return true;
        }

        private sealed class RecordingLogHandler : ILogHandler
        {
            public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
            {
                // A lock guards the list. When there are no args, the format is stored as-is and
                // never passed to string.Format, so e.g. Log with "a {0}" and args ["b"] becomes
                // "Log: a b".
                lock (EngineLog)
                    EngineLog.Add(logType + ": " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
            }

            public void LogException(Exception exception, UnityEngine.Object context)
            {
                lock (EngineLog)
                    EngineLog.Add("Exception: " + exception);
            }
        }

        private sealed class RecordingLogListener : ILogListener
        {
            public void LogEvent(object sender, LogEventArgs eventArgs)
            {
                lock (ModLog)
                    ModLog.Add(eventArgs.Level + ": " + eventArgs.Data);
            }

            /// <summary>
            /// Nothing is held, so there is nothing to release.
            /// </summary>
            public void Dispose()
            {
            }
        }
    }
}
