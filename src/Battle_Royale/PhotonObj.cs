using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// A pooled object that the network creates: OnPhotonSpawn runs once its PhotonView has an
	/// id, OnPhotonDespawn when the network destroys it, before it goes back to the pool.
	/// </summary>
	public class PhotonObj : BaseObj
	{
		protected PhotonView photonView;

		public virtual bool IsMine
		{
			get { return photonView != null && photonView.isMine; }
		}

		public virtual bool NotMine
		{
			get { return !IsMine; }
		}

		public bool IsMaster
		{
			get { return PhotonNetwork.isMasterClient; }
		}

		public int ViewId
		{
			get { return photonView != null ? photonView.viewID : -1; }
		}

		public int OwnerId
		{
			get { return photonView != null ? photonView.ownerId : -1; }
		}

		public PhotonView PhotonView
		{
			get { return photonView; }
		}

		private void OnPhotonInstantiate(PhotonMessageInfo info)
		{
			photonView = GetComponent<PhotonView>();
			OnPhotonSpawn();
		}

		public void PhotonDespawn()
		{
			OnPhotonDespawn();
			Despawn();
		}

		protected virtual void OnPhotonSpawn()
		{
		}

		protected virtual void OnPhotonDespawn()
		{
		}
	}
}
