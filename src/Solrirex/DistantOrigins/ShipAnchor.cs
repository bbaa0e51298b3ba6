/*
 * Lets a door named AnchorToggle under a ship's Upgrades/Anchor node work as an anchor switch.
 * When such a door wakes without its own ZNetView, the Door.Awake prefix points it at the parent
 * ship's ZNetView, registers the UseDoor RPC there and starts its periodic UpdateState, so the
 * door and the ship share one ZDO. The Door.SetState postfix and the ship's CustomFixedUpdate
 * prefix both use a per-ship AnchorRuntime cache to switch the AnchorUp/AnchorDown visuals. The
 * anchor counts as down whenever the shared s_state int is nonzero. While the anchor is down, the
 * owning client zeroes speed and rudder and decays velocity exponentially to a stop. Reflection
 * handles are resolved once, lazily, on the first patch call.
 */
using BepInEx.Configuration;
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Solrirex.DistantOrigins
{
	[HarmonyPatch]
	public static class ShipAnchor
	{
		/// <summary>
		/// Matched as a suffix of the door's full hierarchy path in IsAnchorToggleDoor, and
		/// resolved relative to the ship root in EnsureAnchorRefs.
		/// </summary>
		private const string AnchorTogglePath = "Upgrades/Anchor/AnchorToggle";
        private const string AnchorVisualPath = "Upgrades/Anchor/AnchorVisual";
        private const string AnchorUpName = "AnchorUp";
        private const string AnchorDownName = "AnchorDown";
		private const string AnchorToggleObjectName = "AnchorToggle";

		/// <summary>
		/// Default brake time constant in seconds. It is copied into each runtime when the runtime
		/// is created, and is used directly only when a runtime's value is zero or less.
		/// </summary>
		public static float AnchorBrakeSeconds = 3f;
		/// <summary>
		/// Speed in m/s at or below which velocity is set to zero instead of decayed.
		/// </summary>
		public static float StopEpsilon = 0.05f;

		public static bool DebugLogs = false;

		// ShipSpeed.Stop
		private const int ShipSpeed_Stop = 0;

		/// <summary>
		/// One entry per ship, keyed by Unity instance ID and created lazily on first use. A
		/// destroyed ship's entry is dropped when the next new entry is created.
		/// </summary>
		private static readonly Dictionary<int, AnchorRuntime> RuntimeByShipId =
			new Dictionary<int, AnchorRuntime>(64);

		/// <summary>
		/// Harmony field refs give read and write access to Ship's private fields without per-call
		/// reflection. Assigning through them, as done for speed and rudder, changes the ship
		/// directly.
		/// </summary>
		private static readonly AccessTools.FieldRef<Ship, ZNetView> Ship_m_nview =
			AccessTools.FieldRefAccess<Ship, ZNetView>("m_nview");

		private static readonly AccessTools.FieldRef<Ship, Rigidbody> Ship_m_body =
			AccessTools.FieldRefAccess<Ship, Rigidbody>("m_body");

		private static readonly AccessTools.FieldRef<Ship, int> Ship_m_speed =
			AccessTools.FieldRefAccess<Ship, int>("m_speed");

		private static readonly AccessTools.FieldRef<Ship, float> Ship_m_rudderValue =
			AccessTools.FieldRefAccess<Ship, float>("m_rudderValue");

		// ZDO vars (resolved from ZDOVars)
		private static bool VarsReady = false;

		/// <summary>
		/// ZDO keys read from ZDOVars statics. Each stays 0 if its field is missing or is not an
		/// int.
		/// </summary>
		private static int ZDOVar_s_state;
		private static int ZDOVar_s_forward;
		private static int ZDOVar_s_rudder;

		/// <summary>
		/// Set after one pass even if some lookups came back null, so failed lookups are never
		/// retried. Callers check each handle for null.
		/// </summary>
		private static bool DoorReflectionReady = false;
		private static FieldInfo Door_m_nview_FI;
		private static FieldInfo Door_m_animator_FI;
		private static MethodInfo Door_UpdateState_MI;
		private static MethodInfo Door_RPC_UseDoor_MI;
		private static MethodInfo Door_SetState_MI;
		/// <summary>
		/// Resolved by a signature scan, because Register is overloaded and a name lookup alone is
		/// ambiguous.
		/// </summary>
		private static MethodInfo ZNetView_Register_Generic_MI;

		/// <summary>
		/// Bridge the AnchorToggle door to the parent ship's ZNetView.
		/// </summary>
		[HarmonyPatch(typeof(Door), "Awake")]
		[HarmonyPrefix]
		private static bool Door_Awake_BridgeParentNView_Prefix(Door __instance)
		{
			// Both are lazy one-time initialisers. They run before the null check, so they happen
			// on the first Door.Awake of any door.
			EnsureZDOVars();
			EnsureDoorReflection();

			if (__instance == null)
			{
				return true;
			}

			if (!IsAnchorToggleDoor(__instance))
			{
				return true;
			}

			// If prefab already contains valid ZNetView, keep vanilla path.
			if (__instance.GetComponent<ZNetView>() != null)
			{
				return true;
			}

			// The door has no ZNetView of its own (checked above), so this finds the nearest
			// ancestor's ZNetView, which is expected to be the ship's.
			ZNetView parentNView = __instance.GetComponentInParent<ZNetView>();
			if (parentNView == null)
			{
				if (DebugLogs)
				{
					Log("Door bridge Prefix failed: parent ZNetView not found for " + GetTransformPath(__instance.transform));
				}
				return true;
			}

			// A null ZDO means the ship's view has no network object yet, so the vanilla Awake
			// runs instead.
			if (parentNView.GetZDO() == null)
			{
				if (DebugLogs)
				{
					Log("Door bridge Prefix failed: parent ZDO is null for " + GetTransformPath(__instance.transform));
				}
				return true;
			}

			try
			{
				// Replaces Door's m_nview, so Door code that goes through that field uses the
				// ship's view and ZDO.
				SetDoorNView(__instance, parentNView);
				if (GetDoorAnimator(__instance) == null)
				{
					// Use local child animator
					Animator doorAnim = __instance.GetComponentInChildren<Animator>();
					SetDoorAnimator(__instance, doorAnim);
				}

				// Registers "UseDoor" on the ship's view, so RPCs sent to the ship's object are
				// routed to this door.
				TryRegisterUseDoorRpc(parentNView, __instance);

				// Follow vanilla lifecycle: update once then keep periodic sync.
				if (Door_UpdateState_MI != null)
				{
					Door_UpdateState_MI.Invoke(__instance, null);
				}
				// Cancelling first stops a repeated Awake from stacking two repeating invokes; the
				// period is 0.2 s.
				__instance.CancelInvoke("UpdateState");
				__instance.InvokeRepeating("UpdateState", 0f, 0.2f);

				if (DebugLogs)
				{
					Log("Door bridge Prefix OK: AnchorToggle Door initialized using parent ship ZNetView");
				}
			}
			catch (Exception ex)
			{
				if (DebugLogs)
				{
					Log("Door bridge Prefix failed: " + ex.GetType().Name + " " + ex.Message);
				}
				// After an exception the vanilla Awake still runs, but any fields assigned before
				// the throw stay assigned.
				return true;
			}

			// Returning false skips vanilla Door.Awake; the steps above take its place.
			return false;
		}

		/// <summary>
		/// When door state is applied locally, sync ship anchor
		/// runtime visual state from that same state.
		/// </summary>
		[HarmonyPatch(typeof(Door), "SetState")]
		[HarmonyPostfix]
		private static void Door_SetState_Postfix(Door __instance, int state)
		{
			EnsureZDOVars();

			if (!IsAnchorToggleDoor(__instance))
			{
				return;
			}

			Ship ship = __instance.GetComponentInParent<Ship>();
			if (ship == null)
			{
				return;
			}

			AnchorRuntime rt = GetOrCreateRuntime(ship);
			if (rt == null)
			{
				return;
			}

			// Any nonzero door state counts as anchor down, the same rule GetAnchorDownFromShipZdo
			// applies to s_state.
			bool anchorDown = state != 0;
			// Visuals are applied even when HasAnchorSetup is false; ApplyAnchorVisual itself
			// returns early when either child object is missing.
			EnsureAnchorRefs(rt);
			ApplyAnchorVisual(rt, anchorDown);

			// Here LastAnchorDown only decides whether to log; the fixed-update prefix also writes
			// it every tick.
			if (rt.LastAnchorDown != anchorDown)
			{
				rt.LastAnchorDown = anchorDown;
				if (DebugLogs)
				{
					Log($"Anchor state changed via Door.SetState: ship={ship.name} shipId={rt.ShipId} anchorDown={anchorDown}");
				}
			}
		}

		[HarmonyPatch(typeof(Ship), "CustomFixedUpdate")]
		[HarmonyPrefix]
		private static void Ship_CustomFixedUpdate_Prefix(Ship __instance, float fixedDeltaTime)
		{
			EnsureZDOVars();

			AnchorRuntime rt = GetOrCreateRuntime(__instance);
			if (rt == null)
			{
				return;
			}

			EnsureAnchorRefs(rt);
			// Ships lacking any part of the anchor hierarchy are left untouched on every tick.
			if (!rt.HasAnchorSetup)
			{
				return;
			}

			// Read from the shared ship ZDO, so every client sees the same state no matter who
			// toggled the door.
			bool anchorDown = GetAnchorDownFromShipZdo(rt);

			// The raised-anchor visuals are not applied here; in this code they are set only by
			// the Door.SetState postfix when the state is 0.
			if (!anchorDown)
			{
                rt.LastAnchorDown = false;
				return;
			}

            // Runs on every client, owner or not, so remote observers also see the lowered anchor.
            ApplyAnchorVisual(rt, true);

			// Only the owner applies physics.
			ZNetView nview = rt.ShipNView;
			// A null view is treated as owned, so the physics below still runs.
			if (nview != null && !nview.IsOwner())
			{ 
				return;
			}

			Rigidbody body = Ship_m_body(__instance);
			if (body == null)
			{
				return;
			}

			// Stop wind/trim from pushing and prevent yaw changes while braking.
			Ship_m_speed(__instance) = ShipSpeed_Stop;
			Ship_m_rudderValue(__instance) = 0f;
			// Forward and rudder are also zeroed in the ZDO, so the synced values match the local
			// fields just cleared.
			if (nview != null)
			{
				ZDO zdo = nview.GetZDO();
				if (zdo != null)
				{
					zdo.Set(ZDOVar_s_forward, 0);
					zdo.Set(ZDOVar_s_rudder, 0f);
				}
			}

			// A runtime value of zero or less falls back to the global default.
			float brakeSeconds = rt.BrakeSeconds > 0f ? rt.BrakeSeconds : AnchorBrakeSeconds;

			Vector3 vel = body.linearVelocity;
			float spd = vel.magnitude;
			// Below the threshold the velocity is zeroed outright. The inequality check skips
			// writing a velocity that is already zero.
			if (spd <= StopEpsilon)
			{
				if (vel != Vector3.zero)
				{
					body.linearVelocity = Vector3.zero;
				}
				rt.LastAnchorDown = true;
				return;
			}

			// The 0.05 s floor keeps the division finite. k = 1 - e^(-fixedDeltaTime/t) is
			// independent of frame rate: with fixedDeltaTime = 0.02 and t = 3, k ≈ 0.00664. Speed
			// falls to about 37% per 3 s, so 10 m/s reaches 0.05 after about 3·ln(200) ≈ 16 s.
			float t = Mathf.Max(0.05f, brakeSeconds);
			float k = 1f - Mathf.Exp(-fixedDeltaTime / t);
			// Lerp toward zero by k scales the whole vector by (1 − k), so direction is kept while
			// speed shrinks; angular velocity is not touched.
			body.linearVelocity = Vector3.Lerp(vel, Vector3.zero, k);

			rt.LastAnchorDown = true;
		}

		private static void EnsureZDOVars()
		{
			if (VarsReady)
			{
				return;
			}

			Type t = typeof(ZDOVars);

			ZDOVar_s_state = ReadStaticInt(t, "s_state");
			ZDOVar_s_forward = ReadStaticInt(t, "s_forward");
			ZDOVar_s_rudder = ReadStaticInt(t, "s_rudder");

			VarsReady = true;
			if (DebugLogs)
			{
				Log($"ZDOVars ready: s_state={ZDOVar_s_state} s_forward={ZDOVar_s_forward} s_rudder={ZDOVar_s_rudder}");
            }
        }

		/// <summary>
		/// Returns 0 both when the field is absent and when its value is not a boxed int.
		/// </summary>
		private static int ReadStaticInt(Type type, string fieldName)
		{
			FieldInfo fi = AccessTools.Field(type, fieldName);
			if (fi == null)
			{
				return 0;
			}

			object v = fi.GetValue(null);
			if (v is int i)
			{
				return i;
			}
			return 0;
		}

		private static void EnsureDoorReflection()
		{
			if (DoorReflectionReady)
			{
				return;
			}

			Door_m_nview_FI = AccessTools.Field(typeof(Door), "m_nview");
			Door_m_animator_FI = AccessTools.Field(typeof(Door), "m_animator");
			Door_UpdateState_MI = AccessTools.Method(typeof(Door), "UpdateState");
			Door_RPC_UseDoor_MI = AccessTools.Method(typeof(Door), "RPC_UseDoor");
			Door_SetState_MI = AccessTools.Method(typeof(Door), "SetState");

			// Find generic Register<T>(string, Action<long,T>)
			foreach (MethodInfo mi in typeof(ZNetView).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!string.Equals(mi.Name, "Register", StringComparison.Ordinal))
				{
					continue;
				}

				if (!mi.IsGenericMethodDefinition)
				{
					continue;
				}

				Type[] ga = mi.GetGenericArguments();
				if (ga == null || ga.Length != 1)
				{
					continue;
				}

				ParameterInfo[] ps = mi.GetParameters();
				if (ps == null || ps.Length != 2)
				{
					continue;
				}

				if (ps[0].ParameterType != typeof(string))
				{
					continue;
				}

				ZNetView_Register_Generic_MI = mi;
				break;
			}

			DoorReflectionReady = true;
		}

		private static ZNetView GetDoorNView(Door door)
		{
			if (door == null || Door_m_nview_FI == null)
			{
				return null;
			}
			return Door_m_nview_FI.GetValue(door) as ZNetView;
		}

		/// <summary>
		/// Both setters do nothing if their field was not found.
		/// </summary>
		private static void SetDoorNView(Door door, ZNetView nview)
		{
			if (door == null || Door_m_nview_FI == null)
			{
				return;
			}
			Door_m_nview_FI.SetValue(door, nview);
		}

		private static Animator GetDoorAnimator(Door door)
		{
			if (door == null || Door_m_animator_FI == null)
			{
				return null;
			}
			return Door_m_animator_FI.GetValue(door) as Animator;
		}

		private static void SetDoorAnimator(Door door, Animator animator)
		{
			if (door == null || Door_m_animator_FI == null)
			{
				return;
			}
			Door_m_animator_FI.SetValue(door, animator);
		}

		private static void TryRegisterUseDoorRpc(ZNetView shipNView, Door doorInstance)
		{
			if (shipNView == null || doorInstance == null)
			{
				return;
			}

			if (Door_RPC_UseDoor_MI == null || ZNetView_Register_Generic_MI == null)
			{
				if (DebugLogs)
				{
					Log("Door bridge: cannot register UseDoor RPC (methods not found)");
				}
				return;
			}

			try
			{
				// Binds RPC_UseDoor to this door instance. CreateDelegate throws if the method's
				// signature doesn't fit Action<long, bool>, and the catch below logs that.
				Action<long, bool> del = (Action<long, bool>)Delegate.CreateDelegate(
					typeof(Action<long, bool>),
					doorInstance,
					Door_RPC_UseDoor_MI);

				// Closes Register<T> over bool to match the delegate's second argument.
				MethodInfo gm = ZNetView_Register_Generic_MI.MakeGenericMethod(typeof(bool));
				gm.Invoke(shipNView, new object[] { "UseDoor", del });

				if (DebugLogs)
				{
					Log("Door bridge: UseDoor RPC registered on ship ZNetView");
				}
			}
			catch (Exception ex)
			{
				if (DebugLogs)
				{
					Log("Door bridge RPC register failed: " + ex.GetType().Name + " " + ex.Message);
				}
			}
		}

		private static bool IsAnchorToggleDoor(Door door)
		{
			if (door == null)
			{
				return false;
			}

			Transform t = door.transform;
			if (t == null)
			{
				return false;
			}

			// The cheap name check comes first, so the full path is built only for doors already
			// named AnchorToggle.
			if (!string.Equals(t.name, AnchorToggleObjectName, StringComparison.Ordinal))
			{
				return false;
			}

			string path = GetTransformPath(t);
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}

			// The leading slash requires at least one ancestor above Upgrades. For example,
			// "Ship(Clone)/Upgrades/Anchor/AnchorToggle" matches, while a root-level
			// "Upgrades/Anchor/AnchorToggle" does not.
			string suffix = "/" + AnchorTogglePath;
			if (!path.EndsWith(suffix, StringComparison.Ordinal))
			{
				return false;
			}

			return true;
		}

		private static AnchorRuntime GetOrCreateRuntime(Ship ship)
		{
			if (ship == null)
			{
				return null;
			}

			int id = ship.GetInstanceID();
			if (RuntimeByShipId.TryGetValue(id, out AnchorRuntime existing))
			{
				return existing;
			}

			// May be null if the ship's view isn't assigned yet; EnsureAnchorRefs reads it again
			// later.
			ZNetView shipNView = Ship_m_nview(ship);
			AnchorRuntime rt = new AnchorRuntime
			{
				Ship = ship,
				ShipRoot = ship.transform,
				ShipId = id,
				ShipNView = shipNView,
				BrakeSeconds = AnchorBrakeSeconds,
				HasAnchorSetup = false,
				LastAnchorDown = false,
			};

			// Ships unloaded since are destroyed and read as null; their entries go before a new one
			// is added, so the map keeps no dead ships.
			foreach (int shipId in new List<int>(RuntimeByShipId.Keys))
			{
				if (RuntimeByShipId[shipId].Ship == null)
				{
					RuntimeByShipId.Remove(shipId);
				}
			}

			RuntimeByShipId[id] = rt;

			if (DebugLogs)
			{
				Log($"Anchor runtime created: ship={ship.name} shipId={id}");
			}

			return rt;
		}

		private static void EnsureAnchorRefs(AnchorRuntime rt)
		{
			if (rt == null)
			{
				return;
			}

			// Fast path once references are found. Unity's overloaded null check also treats
			// destroyed objects as null, which forces a fresh lookup.
			if (rt.HasAnchorSetup && rt.AnchorDoor != null && rt.AnchorVisual != null && rt.ShipNView != null)
			{
				return;
			}

			Transform shipRoot = rt.ShipRoot;
			if (shipRoot == null)
			{
				return;
			}

			if (rt.ShipNView == null)
			{
				rt.ShipNView = Ship_m_nview(rt.Ship);
			}

			// Until setup succeeds, this search runs on every call, so pieces that appear later
			// are still picked up.
			Transform toggle = FindChildByPath(shipRoot, AnchorTogglePath);
			if (toggle != null)
			{
				rt.AnchorDoor = toggle.GetComponent<Door>();
			}

			rt.AnchorVisual = FindChildByPath(shipRoot, AnchorVisualPath);
			if (rt.AnchorVisual != null)
			{
				Transform upT = rt.AnchorVisual.Find(AnchorUpName);
				Transform downT = rt.AnchorVisual.Find(AnchorDownName);
				rt.AnchorUpObj = upT != null ? upT.gameObject : null;
				rt.AnchorDownObj = downT != null ? downT.gameObject : null;
			}

			// All five references are required; if any one is missing, the fixed-update prefix
			// does nothing for this ship.
			rt.HasAnchorSetup =
				rt.ShipNView != null &&
				rt.AnchorDoor != null &&
				rt.AnchorVisual != null &&
				rt.AnchorUpObj != null &&
				rt.AnchorDownObj != null;

			if (DebugLogs)
			{
				if (rt.HasAnchorSetup)
				{
					Log($"Anchor refs ready: ship={rt.Ship.name} shipId={rt.ShipId}");
				}
				else
				{
					Log(
						$"Anchor refs missing: ship={rt.Ship.name} shipId={rt.ShipId} expected {AnchorTogglePath} and {AnchorVisualPath}/{AnchorUpName}+{AnchorDownName}");
				}
			}
		}

		private static bool GetAnchorDownFromShipZdo(AnchorRuntime rt)
		{
			if (rt == null || rt.ShipNView == null)
			{
				return false;
			}

			ZDO zdo = rt.ShipNView.GetZDO();
			if (zdo == null)
			{
				return false;
			}

			// A missing key reads as 0, which means anchor up.
			return zdo.GetInt(ZDOVar_s_state, 0) != 0;
		}

		private static void ApplyAnchorVisual(AnchorRuntime rt, bool anchorDown)
		{
			if (rt == null)
			{
				return;
			}

			if (rt.AnchorUpObj == null || rt.AnchorDownObj == null)
			{
				return;
			}

			// Writes only when either object disagrees with the target, so per-tick calls usually
			// cost just a comparison. Afterwards the two objects are always in opposite states.
			if (rt.AnchorUpObj.activeSelf != !anchorDown || rt.AnchorDownObj.activeSelf != anchorDown)
			{
				rt.AnchorUpObj.SetActive(!anchorDown);
				rt.AnchorDownObj.SetActive(anchorDown);
			}
		}

		private static Transform FindChildByPath(Transform root, string path)
		{
			if (root == null || string.IsNullOrEmpty(path))
			{
				return null;
			}

			// Empty segments from leading, trailing or doubled slashes are skipped. For example,
			// "Upgrades/Anchor/AnchorToggle" descends three child levels, and any missing level
			// returns null.
			string[] parts = path.Split('/');
			Transform cur = root;
			for (int i = 0; i < parts.Length; i++)
			{
				string name = parts[i];
				if (string.IsNullOrEmpty(name))
				{
					continue;
				}

				Transform next = cur.Find(name);
				if (next == null)
				{
					return null;
				}
				cur = next;
			}

			return cur;
		}

		private static string GetTransformPath(Transform t)
		{
			if (t == null)
			{
				return "<null>";
			}

			// Prepends each parent's name to build a root-first path, so a toggle under a root
			// named "Boat" gives "Boat/Upgrades/Anchor/AnchorToggle".
			string path = t.name;
			Transform parent = t.parent;
			while (parent != null)
			{
				path = parent.name + "/" + path;
				parent = parent.parent;
			}
			return path;
		}

		private static void Log(string msg)
		{
			Debug.Log("[ShipAnchor] " + msg);
		}

		/// <summary>
		/// Per-ship cache of resolved references and state. HasAnchorSetup is true only when
		/// EnsureAnchorRefs found the view, door, visual root and both child objects.
		/// </summary>
		private sealed class AnchorRuntime
		{
			public Ship Ship;
			public Transform ShipRoot;
			public int ShipId;
			public ZNetView ShipNView;
			public Door AnchorDoor;
			public Transform AnchorVisual;
			public GameObject AnchorUpObj;
			public GameObject AnchorDownObj;
			public bool HasAnchorSetup;
			public bool LastAnchorDown;
			public float BrakeSeconds;
		}
	}
}
