// Stand-in for the host game's own assembly, written for this project: network objects (ZDO, ZDOMan, ZNetView), prefab registry, packages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;

public static class StringExtensionMethods
{
    // FNV-1a over the UTF-16 code units: fixed, the same in every run.
    public static int GetStableHashCode(this string str)
    {
        if (str == null) return 0;
        uint hash = 2166136261;
        foreach (char c in str)
        {
            hash ^= c;
            hash *= 16777619;
        }
        return (int)hash;
    }
}

public struct ZDOID : IEquatable<ZDOID>
{
    public long UserID;
    public uint ID;

    public ZDOID(long userID, uint id) { UserID = userID; ID = id; }

    public static readonly ZDOID None = new ZDOID(0L, 0u);
    public bool IsNone() => UserID == 0L && ID == 0u;

    public static bool operator ==(ZDOID a, ZDOID b) => a.UserID == b.UserID && a.ID == b.ID;
    public static bool operator !=(ZDOID a, ZDOID b) => !(a == b);
    public bool Equals(ZDOID other) => this == other;
    public override bool Equals(object obj) => obj is ZDOID other && this == other;
    public override int GetHashCode() => HashCode.Combine(UserID, ID);
    public override string ToString() => UserID + ":" + ID;
}

public class ZDO
{
    public ZDOID m_uid;
    public int m_prefab;
    public Vector3 m_position;
    private long m_owner;
    private readonly Dictionary<(int, char), object> m_values = new Dictionary<(int, char), object>();

    public ZDO(ZDOID uid, int prefab, Vector3 position)
    {
        m_uid = uid;
        m_prefab = prefab;
        m_position = position;
        m_owner = ZDOMan.GetSessionID();
    }

    public void SetOwner(long owner) => m_owner = owner;
    public bool IsOwner() => m_owner == ZDOMan.GetSessionID();

    private void Put(int hash, char type, object value) => m_values[(hash, type)] = value;
    private T Get<T>(int hash, char type, T defaultValue) => m_values.TryGetValue((hash, type), out object v) ? (T)v : defaultValue;

    public void Set(int hash, int value) => Put(hash, 'i', value);
    public void Set(int hash, float value) => Put(hash, 'f', value);
    public void Set(int hash, ZDOID value) => Put(hash, 'z', value);
    public void Set(string name, ZDOID value) => Set(name.GetStableHashCode(), value);

    public int GetInt(int hash, int defaultValue = 0) => Get(hash, 'i', defaultValue);
    public ZDOID GetZDOID(int hash) => Get(hash, 'z', ZDOID.None);
    public ZDOID GetZDOID(string name) => GetZDOID(name.GetStableHashCode());

    internal void Write(BinaryWriter w)
    {
        w.Write(m_uid.UserID);
        w.Write(m_uid.ID);
        w.Write(m_prefab);
        WriteVec(w, m_position);
        w.Write(m_values.Count);
        foreach (KeyValuePair<(int, char), object> pair in m_values)
        {
            w.Write((byte)pair.Key.Item2);
            w.Write(pair.Key.Item1);
            switch (pair.Value)
            {
                case int i: w.Write(i); break;
                case float f: w.Write(f); break;
                case ZDOID z: w.Write(z.UserID); w.Write(z.ID); break;
            }
        }
    }

    // Reads what Write wrote after the uid.
    internal void Read(BinaryReader r)
    {
        m_prefab = r.ReadInt32();
        m_position = ReadVec(r);
        m_values.Clear();
        int count = r.ReadInt32();
        for (int n = 0; n < count; n++)
        {
            char type = (char)r.ReadByte();
            int hash = r.ReadInt32();
            object value = type switch
            {
                'i' => r.ReadInt32(),
                'f' => r.ReadSingle(),
                'z' => new ZDOID(r.ReadInt64(), r.ReadUInt32()),
                _ => throw new InvalidDataException("Unknown ZDO value type " + type),
            };
            Put(hash, type, value);
        }
    }

    private static void WriteVec(BinaryWriter w, Vector3 v) { w.Write(v.x); w.Write(v.y); w.Write(v.z); }
    private static Vector3 ReadVec(BinaryReader r) => new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
}

public class ZDOMan
{
    public static ZDOMan instance;
    private static readonly long s_sessionID = 1L;
    public Dictionary<ZDOID, ZDO> m_objectsByID = new Dictionary<ZDOID, ZDO>();
    private uint m_nextUid = 1;

    public ZDOMan() { instance = this; }

    public static long GetSessionID() => s_sessionID;

    public ZDO CreateNewZDO(Vector3 position, int prefabHash)
    {
        var zdo = new ZDO(new ZDOID(s_sessionID, m_nextUid++), prefabHash, position);
        m_objectsByID[zdo.m_uid] = zdo;
        return zdo;
    }

    public ZDO GetZDO(ZDOID id) => !id.IsNone() && m_objectsByID.TryGetValue(id, out ZDO zdo) ? zdo : null;

    public void Save(BinaryWriter writer)
    {
        writer.Write(m_objectsByID.Count);
        foreach (ZDO zdo in m_objectsByID.Values) zdo.Write(writer);
        writer.Flush();
    }

    // A ZDO already known by its uid is refilled in place, so live views keep theirs.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Load(BinaryReader reader, int version)
    {
        int count = reader.ReadInt32();
        for (int n = 0; n < count; n++)
        {
            var id = new ZDOID(reader.ReadInt64(), reader.ReadUInt32());
            if (!m_objectsByID.TryGetValue(id, out ZDO zdo))
                m_objectsByID[id] = zdo = new ZDO(id, 0, Vector3.zero);
            zdo.Read(reader);
            if (id.UserID == s_sessionID && id.ID >= m_nextUid) m_nextUid = id.ID + 1;
        }
    }
}

public static class ZDOVars
{
    public static readonly int s_state = "state".GetStableHashCode();
    public static readonly int s_forward = "forward".GetStableHashCode();
    public static readonly int s_rudder = "rudder".GetStableHashCode();
}

public class ZNetView : MonoBehaviour
{
    private ZDO m_zdo;
    private readonly Dictionary<int, Delegate> m_functions = new Dictionary<int, Delegate>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        ZDOMan man = ZDOMan.instance ?? new ZDOMan();
        m_zdo = man.CreateNewZDO(transform.position, Utils.GetPrefabName(gameObject).GetStableHashCode());
        if (ZNetScene.instance != null) ZNetScene.instance.AddInstance(m_zdo, this);
    }

    public ZDO GetZDO() => m_zdo;
    public bool IsValid() => m_zdo != null;
    public bool IsOwner() => IsValid() && m_zdo.IsOwner();

    public void Register<T>(string name, Action<long, T> f) => m_functions[name.GetStableHashCode()] = f;

    // One peer: the call reaches the handler at once, sent by this peer.
    public void InvokeRPC(string method, params object[] parameters)
    {
        if (!m_functions.TryGetValue(method.GetStableHashCode(), out Delegate f))
        {
            Debug.LogWarning("No RPC named " + method + " on " + name);
            return;
        }
        parameters ??= new object[0];
        var args = new object[parameters.Length + 1];
        args[0] = ZDOMan.GetSessionID();
        Array.Copy(parameters, 0, args, 1, parameters.Length);
        try { f.DynamicInvoke(args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
    }
}

public class ZNetScene : MonoBehaviour
{
    public static ZNetScene instance;
    public List<GameObject> m_prefabs = new List<GameObject>();
    private readonly Dictionary<int, GameObject> m_namedPrefabs = new Dictionary<int, GameObject>();
    private readonly Dictionary<ZDO, ZNetView> m_instances = new Dictionary<ZDO, ZNetView>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        instance = this;
        m_namedPrefabs.Clear();
        foreach (GameObject prefab in m_prefabs)
            if (prefab != null && !m_namedPrefabs.TryAdd(prefab.name.GetStableHashCode(), prefab))
                Debug.LogWarning("Prefab registered twice: " + prefab.name);
        foreach (ZNetView view in Resources.FindObjectsOfTypeAll<ZNetView>())
            if (view.GetZDO() != null) AddInstance(view.GetZDO(), view);
    }

    internal void AddInstance(ZDO zdo, ZNetView view) => m_instances[zdo] = view;

    public GameObject GetPrefab(string name) => name == null ? null : GetPrefab(name.GetStableHashCode());
    public GameObject GetPrefab(int hash) => m_namedPrefabs.TryGetValue(hash, out GameObject prefab) ? prefab : null;

    public GameObject FindInstance(ZDOID id)
    {
        foreach (KeyValuePair<ZDO, ZNetView> pair in m_instances)
            if (pair.Key.m_uid == id && pair.Value != null) return pair.Value.gameObject;
        return null;
    }
}

public class ZPackage
{
    private readonly MemoryStream m_stream = new MemoryStream();
    private readonly BinaryWriter m_writer;
    private readonly BinaryReader m_reader;

    public ZPackage()
    {
        m_writer = new BinaryWriter(m_stream);
        m_reader = new BinaryReader(m_stream);
    }

    public ZPackage(byte[] data) : this()
    {
        m_stream.Write(data, 0, data.Length);
        m_stream.Position = 0;
    }

    public byte[] GetArray()
    {
        m_writer.Flush();
        return m_stream.ToArray();
    }


    public void Write(int value) => m_writer.Write(value);
    public void Write(long value) => m_writer.Write(value);
    public void Write(float value) => m_writer.Write(value);
    public void Write(string value) => m_writer.Write(value ?? "");
    public void Write(bool value) => m_writer.Write(value);

    public int ReadInt() => m_reader.ReadInt32();
    public long ReadLong() => m_reader.ReadInt64();
    public float ReadSingle() => m_reader.ReadSingle();
    public string ReadString() => m_reader.ReadString();
    public bool ReadBool() => m_reader.ReadBoolean();
}
