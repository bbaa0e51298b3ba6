// Stand-in for the mod loader (BepInEx) written for this project: plug-in base class, plug-in attributes, paths, threading helper.
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            BepInPlugin meta = GetType().GetCustomAttribute<BepInPlugin>()
                ?? throw new InvalidOperationException($"{GetType().FullName} has no [BepInPlugin] attribute");
            Logger = Logging.Logger.CreateLogSource(meta.Name);
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, meta.GUID + ".cfg"), false, meta);
        }

        public ConfigFile Config { get; }
        protected ManualLogSource Logger { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }

        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }

        /// <summary>
        /// Both arguments are ignored in this stub; BepInEx stores them and will not load a plug-in
        /// whose hard dependency is missing.
        /// </summary>
        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency) { }
    }

    public static class Paths
    {
        static Paths() => SetPaths(Path.Combine(AppContext.BaseDirectory, "BepInEx"));

        public static string ConfigPath { get; set; }
        public static string PluginPath { get; set; }

        public static void SetPaths(string bepInExRootPath)
        {
            ConfigPath = Path.Combine(bepInExRootPath, "config");
            PluginPath = Path.Combine(bepInExRootPath, "plugins");
        }
    }

    public static class ThreadingHelper
    {
        /// <summary>
        /// Every invoke runs at once on the calling thread in this stub; in BepInEx, calls made off
        /// Unity's main thread are queued for that thread.
        /// </summary>
        public static ISynchronizeInvoke SynchronizingObject { get; } = new ImmediateInvoker();

        private sealed class ImmediateInvoker : ISynchronizeInvoke
        {
            public bool InvokeRequired => false;

            public IAsyncResult BeginInvoke(Delegate method, object[] args) => new Done(method.DynamicInvoke(args));

            public object EndInvoke(IAsyncResult result) => ((Done)result).Result;

            public object Invoke(Delegate method, object[] args) => method.DynamicInvoke(args);
        }

        private sealed class Done : IAsyncResult
        {
            public Done(object result) => Result = result;
            public object Result { get; }
            public object AsyncState => null;
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously => true;
            public bool IsCompleted => true;
        }
    }
}
