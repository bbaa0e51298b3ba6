// Stand-in for the host game's own assembly, written for this project: doors, ships, containers and the inventory screen.
using System.Runtime.CompilerServices;
using UnityEngine;

public interface Hoverable
{
    string GetHoverText();
    string GetHoverName();
}

public interface Interactable
{
    bool Interact(Humanoid user, bool hold, bool alt);
    bool UseItem(Humanoid user, ItemDrop.ItemData item);
}

public class Door : MonoBehaviour
{
    private ZNetView m_nview;
    private Animator m_animator;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        m_nview = GetComponent<ZNetView>();
        if (m_nview == null || m_nview.GetZDO() == null) return;
        m_animator = GetComponent<Animator>();
        m_nview.Register<bool>("UseDoor", RPC_UseDoor);
        InvokeRepeating("UpdateState", 0f, 0.2f);
    }

    // Opens away from the user.
    public bool Interact(Humanoid character, bool hold, bool alt)
    {
        if (hold || m_nview == null || !m_nview.IsValid()) return false;
        bool forward = character == null ||
                       Vector3.Dot(transform.rotation * Vector3.forward, transform.position - character.transform.position) >= 0f;
        m_nview.InvokeRPC("UseDoor", forward);
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RPC_UseDoor(long uid, bool forward)
    {
        if (!m_nview.IsOwner()) return;
        ZDO zdo = m_nview.GetZDO();
        zdo.Set(ZDOVars.s_state, zdo.GetInt(ZDOVars.s_state) != 0 ? 0 : forward ? 1 : -1);
        UpdateState();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateState()
    {
        if (m_nview == null || !m_nview.IsValid()) return;
        SetState(m_nview.GetZDO().GetInt(ZDOVars.s_state));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetState(int state)
    {
        if (m_animator != null) m_animator.SetBool("open", state != 0);
    }
}

public class Ship : MonoBehaviour
{
    public int m_speed;
    public float m_rudderValue;
    private ZNetView m_nview;
    private Rigidbody m_body;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        m_nview = GetComponent<ZNetView>();
        m_body = GetComponent<Rigidbody>();
    }

    // The owner publishes its speed and rudder.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CustomFixedUpdate(float fixedDeltaTime)
    {
        // The stub only publishes speed and rudder. The game's fixed update also applies the
        // ship's buoyancy, sail and steering forces to its rigidbody.
        if (m_nview == null || !m_nview.IsOwner()) return;
        ZDO zdo = m_nview.GetZDO();
        zdo.Set(ZDOVars.s_forward, m_speed);
        zdo.Set(ZDOVars.s_rudder, m_rudderValue);
    }
}

public class Container : MonoBehaviour
{
    public string m_name = "Container";
    public int m_width = 3;
    public int m_height = 2;
    private Inventory m_inventory;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        m_inventory = new Inventory(m_name, null, m_width, m_height);
    }

    public Inventory GetInventory() => m_inventory;
}

public class InventoryGui : MonoBehaviour
{
    public static InventoryGui instance;
    public Container m_currentContainer;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        instance = this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Show(Container container, int activeGroup = 1)
    {
        // Showing a container here only records it, and activeGroup is ignored. The game's screen
        // also opens its inventory and container panels.
        m_currentContainer = container;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Hide()
    {
        m_currentContainer = null;
    }
}
