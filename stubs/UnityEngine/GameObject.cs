// Stand-in for the Unity engine (UnityEngine assembly), written for this project: only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        bool prefabFlag;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            prefabFlag = prefab;
            AddRaw(typeof(Transform));
        }

        public Transform transform => (Transform)components[0];

        // True for bundle assets and everything below them.
        public bool IsPrefab => prefabFlag || (transform.parent is Transform p && p.gameObject.IsPrefab);

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is not Transform p || p.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) WakeTree();
        }

        internal void SetActiveRaw(bool value) => active = value;

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            Component c = AddRaw(componentType);
            if (!IsPrefab && activeInHierarchy) c.Wake();
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Runs Awake on scene components that have not had it yet, parent first, components in order.
        internal void WakeTree()
        {
            if (destroyed || IsPrefab || !activeInHierarchy) return;
            foreach (Component c in components.ToArray()) c.Wake();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.WakeTree();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        /// <summary>
        /// This stub includes inactive objects by default, whereas Unity's parameterless
        /// GetComponentInChildren and GetComponentsInChildren skip them.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(true);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(true);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, result);
        }

        internal override void OnDestroyed()
        {
            transform.Detach();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.MarkDestroyed();
            foreach (Component c in components.ToArray()) c.MarkDestroyed();
        }
    }
}
