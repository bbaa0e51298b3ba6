namespace Historical_Heritage
{
    /// <summary>
    /// Prefix for log lines written through UnityEngine.Debug, e.g. "[Historical_Heritage]".
    /// </summary>
    internal static class HH_LogPrefix
    {
        internal static string Get()
        {
            return "[" + Historical_HeritagePlugin.ModName + "]";
        }
    }
}
