using System.Collections.Generic;
using UnityEngine;

namespace Historical_Heritage
{
    /// <summary>
    /// Map pin sprites for the drifting shipwrecks and crates, handed over by the plugin's Awake.
    /// </summary>
    internal static class WaterContainerSpawner
    {
        internal static Dictionary<string, Sprite> PinSprites;
    }

    /// <summary>
    /// Map pin sprites for the ship's navigation marks, handed over by the plugin's Awake.
    /// </summary>
    internal static class NavigationMarkPatch
    {
        internal static Dictionary<string, Sprite> PinSprites;
    }
}
