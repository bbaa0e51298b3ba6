// Stand-in for the Unity engine (UnityEngine assembly), written for this project: only the members this project calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        bool awoken;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();

        internal void Wake()
        {
            if (awoken || destroyed) return;
            awoken = true;
            CallAwake(this);
        }

        internal override void OnDestroyed()
        {
            if (go != null && !go.destroyed) go.components.Remove(this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 position
        {
            get => parentT == null ? m_LocalPosition : parentT.position + parentT.rotation * m_LocalPosition;
            set => m_LocalPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }

        public Quaternion rotation
        {
            get => parentT == null ? m_LocalRotation : parentT.rotation * m_LocalRotation;
            set => m_LocalRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Attach(p);
            if (worldPositionStays) { position = pos; rotation = rot; }
            gameObject.WakeTree();
        }

        internal void Attach(Transform p)
        {
            Detach();
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        internal void Detach()
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = null;
        }

        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                cur = cur.children.FirstOrDefault(c => c.name == part);
                if (cur == null) return null;
            }
            return cur;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        // The names of the methods scheduled to be invoked.
        readonly List<string> scheduled = new List<string>();

        /// <summary>
        /// This stub only records the name and never calls the method, whereas Unity calls it after
        /// time seconds and then every repeatRate seconds.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => scheduled.Add(methodName);
        public void CancelInvoke(string methodName) => scheduled.RemoveAll(s => s == methodName);
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// This stub only stores the value and nothing moves the object, whereas Unity's physics
        /// moves the body by its velocity.
        /// </summary>
        public Vector3 linearVelocity { get; set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// This stub ignores both arguments, whereas Unity sets the named Animator parameter.
        /// </summary>
        public void SetBool(string name, bool value) { }
    }

    public struct LOD
    {
        public Renderer[] renderers;
    }

    public class LODGroup : Component
    {
        LOD[] lods = new LOD[0];
        public LOD[] GetLODs() => (LOD[])lods.Clone();
        public void SetLODs(LOD[] value) => lods = (LOD[])(value ?? new LOD[0]).Clone();
    }

    public class Renderer : Component { }
}
