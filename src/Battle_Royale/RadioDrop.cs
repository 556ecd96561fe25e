using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The crate a radio calls in: a world item with the game data's radio drop entries. It comes
	/// down from the sky above the point it was called to, under its parachute, and can be taken
	/// from once it has landed.
	/// </summary>
	public class RadioDrop : BaseDrop
	{
		[SerializeField] private float height = 60f;

		[SerializeField] private float fallSpeed = 6f;

		[SerializeField] private GameObject parachute;

		private Vector3 landing;

		private bool falling;

		public void NetRadioDrop(Vector3 point)
		{
			photonView.RPC("RpcRadioDropFall", PhotonTargets.AllBufferedViaServer, point);
		}

		[PunRPC]
		public void RpcRadioDropFall(Vector3 point)
		{
			landing = point;
			transform.position = point + Vector3.up * height;
			falling = true;
			parachute.SetActive(true);
		}

		private void Update()
		{
			if (!falling)
			{
				return;
			}
			transform.position = Vector3.MoveTowards(transform.position, landing, fallSpeed * Time.deltaTime);
			if (transform.position == landing)
			{
				falling = false;
				parachute.SetActive(false);
			}
		}

		protected override void OnPhotonDespawn()
		{
			falling = false;
			base.OnPhotonDespawn();
		}
	}
}
