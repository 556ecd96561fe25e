// Stand-in for Photon PUN (classic API): PhotonView, Photon.MonoBehaviour and PunBehaviour with their callbacks, PunRPC, PhotonStream, PhotonMessageInfo, IPunObservable and IPunPrefabPool.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		private PhotonView cachedView;

		public PhotonView photonView
		{
			get
			{
				if (cachedView == null)
				{
					cachedView = GetComponent<PhotonView>();
				}
				return cachedView;
			}
		}
	}

	/// <summary>The network callbacks, sent by name to every live script; override the ones needed.</summary>
	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnConnectedToMaster()
		{
		}

		public virtual void OnCreatedRoom()
		{
		}

		public virtual void OnJoinedRoom()
		{
		}

		public virtual void OnLeftRoom()
		{
		}

		public virtual void OnDisconnectedFromPhoton()
		{
		}

		/// <summary>viewAndPlayers: the PhotonView, its new owner, its old owner.</summary>
		public virtual void OnOwnershipTransfered(object[] viewAndPlayers)
		{
		}

		/// <summary>playerAndUpdatedProps: the PhotonPlayer and a Hashtable of the properties set.</summary>
		public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
		{
		}
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public interface IPunObservable
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public interface IPunPrefabPool
{
	GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

	void Destroy(GameObject gameObject);
}

public struct PhotonMessageInfo
{
	internal PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView photonView)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		this.photonView = photonView;
	}

	public PhotonPlayer sender { get; private set; }

	public double timestamp { get; private set; }

	public PhotonView photonView { get; private set; }
}

/// <summary>The values a view writes for the others, in order; a reading stream gives them back in the same order.</summary>
public class PhotonStream
{
	private readonly List<object> values;

	private int next;

	internal PhotonStream(bool write, object[] incoming)
	{
		isWriting = write;
		values = incoming != null ? new List<object>(incoming) : new List<object>();
	}

	public bool isWriting { get; private set; }

	public bool isReading
	{
		get { return !isWriting; }
	}

	public void SendNext(object obj)
	{
		if (!isWriting)
		{
			Debug.LogError("You cannot write to a PhotonStream that is reading.");
			return;
		}
		values.Add(obj);
	}

	public object ReceiveNext()
	{
		if (isWriting)
		{
			Debug.LogError("You cannot read from a PhotonStream that is writing.");
			return null;
		}
		if (next >= values.Count)
		{
			throw new InvalidOperationException("The PhotonStream has no more values to read.");
		}
		return values[next++];
	}

	internal object[] ToArray()
	{
		return values.ToArray();
	}
}

/// <summary>
/// A networked object's identity: its view id (registered while live, found by PhotonView.Find),
/// its owner, the data it was instantiated with, and its RPCs. A scene view can carry its id in
/// the serialized field viewIdField.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
	[SerializeField]
	private int viewIdField;

	internal int ownerIdValue;

	public int viewID
	{
		get { return viewIdField; }
		set
		{
			PhotonNetwork.Unregister(this, viewIdField);
			viewIdField = value;
			if (value != 0 && gameObject != null && !gameObject.isAsset)
			{
				PhotonNetwork.Register(this);
			}
		}
	}

	/// <summary>The owning player's ID; 0 for a scene object, which the master client controls.</summary>
	public int ownerId
	{
		get { return ownerIdValue; }
	}

	public PhotonPlayer owner
	{
		get { return PhotonNetwork.FindPlayer(ownerIdValue); }
	}

	public bool isSceneView
	{
		get { return viewIdField / PhotonNetwork.MaxViewIds == 0; }
	}

	public bool isMine
	{
		get { return ownerIdValue == PhotonNetwork.player.ID || (ownerIdValue == 0 && PhotonNetwork.isMasterClient); }
	}

	public object[] instantiationData { get; internal set; }

	public static PhotonView Find(int viewID)
	{
		return PhotonNetwork.FindView(viewID);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.Rpc(this, methodName, target, parameters);
	}

	/// <summary>Offline no one else can hold the view, so the request is granted at once.</summary>
	public void RequestOwnership()
	{
		if (ownerIdValue != PhotonNetwork.player.ID)
		{
			TransferOwnership(PhotonNetwork.player);
		}
	}

	public void TransferOwnership(PhotonPlayer newOwner)
	{
		int newId = newOwner != null ? newOwner.ID : 0;
		if (newId == ownerIdValue)
		{
			return;
		}
		PhotonPlayer oldOwner = owner;
		ownerIdValue = newId;
		PhotonNetwork.Callback("OnOwnershipTransfered", new object[] { this, newOwner, oldOwner });
	}

	private void Awake()
	{
		if (viewIdField != 0)
		{
			PhotonNetwork.Register(this);
		}
	}

	private void OnDestroy()
	{
		PhotonNetwork.Forget(this);
	}
}
