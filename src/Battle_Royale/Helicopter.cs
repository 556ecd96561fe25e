using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The helicopter that carries the players over the zone. Launched from outside the zone, it
	/// flies straight across it, through its centre, at the map's height and speed. Once over the
	/// zone its passengers can jump (CanParachute); after AutoDropTime over it, the time it takes
	/// to fly three quarters of the way across, those still aboard are due to jump (DropDue), so
	/// that they land well inside the zone. Passengers sit on Seat and jump from CharSlot.
	/// </summary>
	public class Helicopter : BaseObj
	{
		/// <summary>How far before the zone the flight starts, in seconds of flight.</summary>
		public const float ApproachTime = 3f;

		[SerializeField] private Transform seat;

		[SerializeField] private Transform charSlot;

		private Vector3 direction;

		private Vector3 center;

		private float radius;

		private float speed;

		private float timeOverZone;

		public Transform Seat
		{
			get { return seat; }
		}

		public Transform CharSlot
		{
			get { return charSlot; }
		}

		public bool CanParachute { get; private set; }

		public float AutoDropTime { get; private set; }

		public bool DropDue
		{
			get { return CanParachute && timeOverZone >= AutoDropTime; }
		}

		/// <summary>Starts a flight across the zone, through its centre, in a random direction.</summary>
		public void Launch(Vector3 zoneCenter, float zoneRadius, float height, float flySpeed)
		{
			speed = Mathf.Max(1f, flySpeed);
			float angle = Random.Range(0f, 360f);
			direction = Quaternion.Euler(0f, angle, 0f) * Vector3.forward;
			center = new Vector3(zoneCenter.x, height, zoneCenter.z);
			radius = zoneRadius;
			transform.SetPositionAndRotation(center - direction * (zoneRadius + speed * ApproachTime), Quaternion.LookRotation(direction));
			AutoDropTime = 1.5f * zoneRadius / speed;
			timeOverZone = 0f;
			CanParachute = false;
		}

		private void Update()
		{
			transform.position += direction * speed * Time.deltaTime;
			if (CanParachute)
			{
				timeOverZone += Time.deltaTime;
			}
			else if (Utils.PlaneDistSquared(transform.position, center) <= radius * radius)
			{
				CanParachute = true;
			}
		}
	}
}
