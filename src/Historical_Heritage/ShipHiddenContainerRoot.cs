using UnityEngine;

namespace Historical_Heritage
{
    /// <summary>
    /// Sits on the ship's root. Each storage def's hidden container is linked by its ZDOID, stored
    /// in the ship's ZDO under the def's LinkKey, and created on first use.
    /// </summary>
    internal sealed class ShipHiddenContainerRoot : MonoBehaviour
    {
        private ShipHiddenContainerSystem.StorageDef[] _defs;
        private ZNetView _nview;

        /// <summary>
        /// Private fields are not copied to an instantiated ship, so the defs are taken again here.
        /// </summary>
        private void Awake()
        {
            if (_defs == null)
                _defs = ShipHiddenContainerSystem.GetStorageDefs();

            _nview = GetComponent<ZNetView>();
        }

        public void Configure(ShipHiddenContainerSystem.StorageDef[] defs)
        {
            _defs = defs;
        }

        public void OpenStorage(ShipHiddenContainerSystem.StorageDef def, Humanoid character, Transform visual)
        {
            ZDO shipZdo = _nview != null ? _nview.GetZDO() : null;
            if (shipZdo == null)
            {
                ShipHiddenContainerSystem.LogError("Open", $"Ship ZDO not found | slot={def.Slot}");
                return;
            }

            GameObject storage = ZNetScene.instance.FindInstance(shipZdo.GetZDOID(def.LinkKey));
            if (storage == null)
            {
                GameObject prefab = ZNetScene.instance.GetPrefab(def.HiddenPrefabName);
                if (prefab == null)
                {
                    ShipHiddenContainerSystem.LogError("Open", $"Hidden prefab not found: {def.HiddenPrefabName}");
                    return;
                }

                storage = Instantiate(prefab, visual.position, visual.rotation);
                shipZdo.Set(def.LinkKey, storage.GetComponent<ZNetView>().GetZDO().m_uid);
            }

            Container container = storage.GetComponent<Container>();
            if (container == null)
            {
                ShipHiddenContainerSystem.LogError("Open", $"No Container on {def.HiddenPrefabName}");
                return;
            }

            InventoryGui.instance.Show(container);
        }
    }
}
