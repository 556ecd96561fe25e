using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The battle map: the zone's centre, the points the bots walk to and land on, the lobby's
	/// waypoints where the players wait for the helicopter, the item spawner and the vehicles,
	/// which the master puts on the map through the network when the map loads.
	/// </summary>
	public class MapBattle : BaseMap
	{
		/// <summary>A vehicle the map starts with: its resource and where it stands.</summary>
		[Serializable]
		public class VehicleSpawn
		{
			public string prefab;
			public Transform point;
		}

		[SerializeField] private Transform zoneCenter;
		[SerializeField] private List<Transform> points = new List<Transform>();
		[SerializeField] private List<Transform> lobbyWaypoints = new List<Transform>();
		[SerializeField] private MapItemSpawner itemSpawner;
		[SerializeField] private List<VehicleSpawn> vehicles = new List<VehicleSpawn>();

		private readonly List<BaseVehicle> cars = new List<BaseVehicle>();

		public MapItemSpawner ItemSpawner
		{
			get { return itemSpawner; }
		}

		public List<BaseVehicle> Cars
		{
			get { return cars; }
		}

		public Vector3 ZoneCenter
		{
			get { return zoneCenter.position; }
		}

		protected override void OnLoad()
		{
			if (!PhotonNetwork.isMasterClient)
			{
				return;
			}
			foreach (VehicleSpawn spawn in vehicles)
			{
				GameObject vehicle = PhotonNetwork.InstantiateSceneObject(spawn.prefab, spawn.point.position, spawn.point.rotation, 0, null);
				cars.Add(vehicle.GetComponent<BaseVehicle>());
			}
		}

		protected override void OnUnload()
		{
			itemSpawner.DespawnMapItems();
			foreach (BaseVehicle car in cars)
			{
				if (car != null && car.photonView != null)
				{
					PhotonNetwork.Destroy(car.photonView);
				}
			}
			cars.Clear();
		}

		public Transform RandomLobbyWaypoint()
		{
			return lobbyWaypoints.RandomElement();
		}

		/// <summary>The points inside the zone, at least margin from its edge; when none is, the
		/// one nearest the zone's centre.</summary>
		public List<Transform> PointsInZone(float margin)
		{
			Vector3 center = ZoneCenter;
			float limit = (Boot.Stager != null ? Boot.Stager.ZRadius : float.MaxValue) - margin;
			List<Transform> inZone = points.Where(p => limit > 0f && Utils.PlaneDistSquared(p.position, center) <= limit * limit).ToList();
			if (inZone.Count == 0)
			{
				inZone.Add(XZClosestPoint(center));
			}
			return inZone;
		}

		/// <summary>Where a bot falling at position lands: the point in the zone nearest to it.</summary>
		public Transform GetBotLandingPoint(Vector3 position)
		{
			return Closest(PointsInZone(0f), position);
		}

		/// <summary>The map's point nearest to position on the ground plane.</summary>
		public Transform XZClosestPoint(Vector3 position)
		{
			return Closest(points, position);
		}

		private static Transform Closest(List<Transform> candidates, Vector3 position)
		{
			Transform closest = null;
			float best = float.MaxValue;
			foreach (Transform point in candidates)
			{
				float dist = Utils.PlaneDistSquared(point.position, position);
				if (dist < best)
				{
					best = dist;
					closest = point;
				}
			}
			return closest;
		}
	}
}
