// Stand-in for the Unity engine (UnityEngine assembly), written for this project: only the members this project calls.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        void Log(LogType logType, object message);
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler) { this.logHandler = logHandler; }

        public ILogHandler logHandler { get; set; }

        public void Log(LogType logType, object message) => logHandler.LogFormat(logType, null, "{0}", message?.ToString() ?? "Null");
        public void LogFormat(LogType logType, Object context, string format, params object[] args) => logHandler.LogFormat(logType, context, format, args);
        public void LogException(Exception exception, Object context) => logHandler.LogException(exception, context);
    }

    public static class Debug
    {
        sealed class ConsoleHandler : ILogHandler
        {
            /// <summary>
            /// This stub writes only the formatted text to the console and ignores logType and
            /// context, whereas Unity's handler records each entry with its log type.
            /// </summary>
            public void LogFormat(LogType logType, Object context, string format, params object[] args) => Console.WriteLine(string.Format(format, args));
            public void LogException(Exception exception, Object context) => Console.WriteLine(exception);
        }

        public static ILogger unityLogger { get; } = new Logger(new ConsoleHandler());

        public static void Log(object message) => unityLogger.Log(LogType.Log, message);
        public static void LogWarning(object message) => unityLogger.Log(LogType.Warning, message);
        public static void LogError(object message) => unityLogger.Log(LogType.Error, message);
        public static void LogException(Exception exception) => unityLogger.LogException(exception, null);
    }
}
