// Stand-in for Photon PUN's client (PhotonView, RPCs, Photon.MonoBehaviour) with an in-process server: one client, no remote copies.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public struct PhotonMessageInfo
{
	public PhotonPlayer sender;
	public double timestamp;
	public PhotonView photonView;
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID { get; set; }
	public PhotonPlayer owner { get; internal set; } // null for a scene object, which the master client controls
	public object[] instantiationData { get; set; }
	public bool isMine => owner == null ? PhotonNetwork.isMasterClient : owner.isLocal;

	void Awake()
	{
		if (viewID == 0 && PhotonNetwork.spawning != null) PhotonNetwork.spawning(this);
	}

	// This client already owns every networked object.
	public void RequestOwnership() { }

	// Runs the [PunRPC] methods of that name on this GameObject's behaviours for the targets that are this client.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom) { Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is not executed."); return; }
		if (target == PhotonTargets.Others) return; // no other client
		object[] args = parameters ?? new object[0];
		PhotonMessageInfo info = new PhotonMessageInfo { sender = PhotonNetwork.player, timestamp = PhotonNetwork.time, photonView = this };
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
			for (Type t = mb.GetType(); t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
					ParameterInfo[] ps = m.GetParameters();
					object[] a = ps.Length == args.Length + 1 && ps[^1].ParameterType == typeof(PhotonMessageInfo) ? [.. args, info] : args;
					if (ps.Length != a.Length) continue;
					found = true;
					try { m.Invoke(mb, a); }
					catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				}
		if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with [PunRPC] that takes " + args.Length + " argument(s).");
	}
}

// Takes the values that would drive the remote copies' extrapolation; there are no remote copies here.
public class PhotonTransformView : UnityEngine.MonoBehaviour
{
	public void SetSynchronizedValues(Vector3 speed, float turnSpeed) { }
}

// What OnPhotonSerializeView writes or reads; nothing sends it, since no remote copy exists.
public class PhotonStream
{
	readonly List<object> data;
	int next;

	public PhotonStream(bool write, object[] incomingData)
	{
		isWriting = write;
		data = new List<object>(incomingData ?? new object[0]);
	}

	public bool isWriting { get; }

	public void Serialize<T>(ref T value)
	{
		if (isWriting) data.Add(value);
		else value = (T)data[next++];
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}
