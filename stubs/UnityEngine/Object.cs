// Stand-in for the Unity engine (UnityEngine assembly), written for this project: only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        static readonly List<Object> live = new List<Object>();
        readonly int id;
        string m_name = "";
        internal bool destroyed;

        public Object()
        {
            id = Interlocked.Increment(ref nextId);
            lock (live) live.Add(this);
        }

        public virtual string name { get => m_name; set => m_name = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        internal virtual void OnDestroyed() { }

        internal void MarkDestroyed()
        {
            if (destroyed) return;
            destroyed = true;
            lock (live) live.Remove(this);
            OnDestroyed();
        }

        /// <summary>
        /// This stub destroys the object at once, so it compares equal to null right after the
        /// call, whereas Unity delays destruction until the end of the current frame. A Transform
        /// is skipped silently here, whereas Unity logs an error.
        /// </summary>
        public static void Destroy(Object obj) { if (!IsNull(obj) && obj is not Transform) obj.MarkDestroyed(); }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

        internal static Object[] LiveObjects() { lock (live) return live.ToArray(); }

        /// <summary>
        /// This stub calls only Awake, whereas Unity also sends OnEnable to enabled components and
        /// to ScriptableObjects.
        /// </summary>
        internal static void CallAwake(object target)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(target, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                return;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.LiveObjects().OfType<T>().ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            CallAwake(so);
            return so;
        }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}
