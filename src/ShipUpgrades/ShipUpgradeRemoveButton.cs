using UnityEngine;

namespace ShipUpgrades
{
    /// <summary>
    /// The upgrade table's remove button. The plugin shows or hides every button from its config.
    /// </summary>
    public class ShipUpgradeRemoveButton : MonoBehaviour
    {
        public static bool RemoveFeatureEnabled = true;
    }
}
