using UnityEngine;

namespace ShipUpgrades
{
    /// <summary>
    /// The upgrade table's remove button. The plugin shows or hides every button from its config;
    /// a button that wakes while the feature is off hides itself.
    /// </summary>
    public class ShipUpgradeRemoveButton : MonoBehaviour
    {
        public static bool RemoveFeatureEnabled = true;

        private void Awake()
        {
            if (!RemoveFeatureEnabled)
                gameObject.SetActive(false);
        }
    }
}
