using System;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// A vehicle as a character and the HUD see it: getting in and out, its get-in button, where
	/// the driver steps out, its camera, and its gun.
	/// </summary>
	public interface IVehicle
	{
		/// <summary>Raised when a driver takes the seat.</summary>
		event Action<IVehicle> OnStateChanged;

		Transform Transform { get; }

		Transform GetOutPos { get; }

		UIGetIn UIGetIn { get; }

		bool LackChar { get; }

		bool IsShowReticle { get; }

		bool CanShot { get; }

		int ViewId { get; }

		VehicleType VehicleType { get; }

		ICameraConfig GetConfig();

		void GetIn();

		void GetOut();

		void Reset();

		void DoFire();
	}
}
