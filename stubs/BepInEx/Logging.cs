// Stand-in for the mod loader (BepInEx) written for this project: log sources and listeners.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BepInEx.Logging
{
    /// <summary>
    /// Fatal, Message, None and All are absent in this stub, as are ManualLogSource's LogFatal and
    /// LogMessage, which BepInEx provides.
    /// </summary>
    [Flags]
    public enum LogLevel
    {
        Error = 2,
        Warning = 4,
        Info = 16,
        Debug = 32
    }

    public interface ILogSource
    {
        string SourceName { get; }
    }

    public interface ILogListener
    {
        void LogEvent(object sender, LogEventArgs eventArgs);
    }

    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(object data, LogLevel level, ILogSource source)
        {
            Data = data;
            Level = level;
            Source = source;
        }

        public object Data { get; }
        public LogLevel Level { get; }
        public ILogSource Source { get; }

        public override string ToString() => $"[{Level,-7}:{Source.SourceName,10}] {Data}";
    }

    public class ManualLogSource : ILogSource
    {
        public ManualLogSource(string sourceName) => SourceName = sourceName;

        public string SourceName { get; }

        public void Log(LogLevel level, object data) => Logger.Dispatch(this, new LogEventArgs(data, level, this));
        public void LogError(object data) => Log(LogLevel.Error, data);
        public void LogWarning(object data) => Log(LogLevel.Warning, data);
        public void LogInfo(object data) => Log(LogLevel.Info, data);
        public void LogDebug(object data) => Log(LogLevel.Debug, data);
    }

    public class ConsoleLogListener : ILogListener
    {
        public void LogEvent(object sender, LogEventArgs eventArgs) => Console.WriteLine(eventArgs.ToString());
    }

    public static class Logger
    {
        /// <summary>
        /// In this stub a console listener is there from the start; in BepInEx the loader adds its
        /// listeners, depending on its settings.
        /// </summary>
        public static ICollection<ILogListener> Listeners { get; } = new SyncCollection<ILogListener> { new ConsoleLogListener() };

        public static ManualLogSource CreateLogSource(string sourceName) => new(sourceName);

        internal static void Dispatch(object sender, LogEventArgs e)
        {
            foreach (ILogListener listener in ((SyncCollection<ILogListener>)Listeners).Snapshot())
                listener.LogEvent(sender, e);
        }

        private sealed class SyncCollection<T> : ICollection<T>
        {
            private readonly List<T> _items = new();

            public T[] Snapshot() { lock (_items) return _items.ToArray(); }
            public int Count { get { lock (_items) return _items.Count; } }
            public bool IsReadOnly => false;
            public void Add(T item) { lock (_items) _items.Add(item); }
            public void Clear() { lock (_items) _items.Clear(); }
            public bool Contains(T item) { lock (_items) return _items.Contains(item); }
            public void CopyTo(T[] array, int index) { lock (_items) _items.CopyTo(array, index); }
            public bool Remove(T item) { lock (_items) return _items.Remove(item); }
            public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Snapshot()).GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
