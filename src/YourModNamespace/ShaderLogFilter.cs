/*
 * Wraps Unity's current log handler in one that drops formatted messages that mention a shader
 * together with "unsupported" or "not supported", in any case. Every other message, and every
 * exception, goes on unchanged. Install wraps only once.
 */
using System;
using UnityEngine;

namespace YourModNamespace
{
    /// <summary>
    /// Drops engine log messages about unsupported shaders and passes every other message on.
    /// </summary>
    public static class ShaderLogFilter
    {
        private static bool _installed;

        public static void Install()
        {
            if (_installed)
                return;

            _installed = true;
            // The old handler becomes the inner one, so every message that is not dropped still
            // reaches whatever handled it before.
            Debug.unityLogger.logHandler = new FilteringLogHandler(Debug.unityLogger.logHandler);
        }

        private static bool IsShaderWarning(string text)
        {
            return text.IndexOf("shader", StringComparison.OrdinalIgnoreCase) >= 0
                   && (text.IndexOf("unsupported", StringComparison.OrdinalIgnoreCase) >= 0
                       || text.IndexOf("not supported", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private sealed class FilteringLogHandler : ILogHandler
        {
            private readonly ILogHandler _inner;

            public FilteringLogHandler(ILogHandler inner)
            {
                _inner = inner;
            }

            public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
            {
                // With no args the raw format is tested, since string.Format would throw on stray
                // braces; e.g. "Shader {0} is not supported" with ["X"] is tested as "Shader X is
                // not supported" and dropped.
                string text = args == null || args.Length == 0 ? format : string.Format(format, args);
                if (IsShaderWarning(text ?? ""))
                    return;

                _inner.LogFormat(logType, context, format, args);
            }

            public void LogException(Exception exception, UnityEngine.Object context)
            {
                _inner.LogException(exception, context);
            }
        }
    }
}
