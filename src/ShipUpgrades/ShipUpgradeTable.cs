using System.Collections.Generic;
using UnityEngine;

namespace ShipUpgrades
{
    /// <summary>
    /// Materials for the galleon's upgrades, kept under their asset names. A later registration
    /// under the same name replaces the earlier one.
    /// </summary>
    public static class ShipUpgradeTable
    {
        private static readonly Dictionary<string, Material> Materials = new Dictionary<string, Material>();

        internal static ICollection<string> MaterialNames => Materials.Keys;

        public static void RegisterMaterial(string name, Material material)
        {
            Materials[name] = material;
        }

        public static bool TryGetMaterial(string name, out Material material)
        {
            return Materials.TryGetValue(name, out material);
        }
    }
}
