/*
 * Registers a console command, at most once, that prints each material name kept by
 * ShipUpgradeTable with its Material's name, or a note when none are kept.
 */
using System.Linq;
using UnityEngine;

namespace ShipUpgrades
{
    /// <summary>
    /// The "shipupgrades" console command: lists the materials registered with ShipUpgradeTable.
    /// </summary>
    public static class ShipUpgradeConsole
    {
        private static bool _registered;

        public static void Register()
        {
            if (_registered)
                return;

            _registered = true;
            new Terminal.ConsoleCommand("shipupgrades", "Lists the registered ship upgrade materials.", args =>
            {
                if (ShipUpgradeTable.MaterialNames.Count == 0)
                {
                    args.Context.AddString("No ship upgrade materials registered.");
                    return;
                }

                // The keys are copied first, so a registration made while the loop runs cannot
                // break the enumeration.
                foreach (string name in ShipUpgradeTable.MaterialNames.ToList())
                {
                    ShipUpgradeTable.TryGetMaterial(name, out Material material);
                    args.Context.AddString($"{name}: {material.name}");
                }
            });
        }
    }
}
