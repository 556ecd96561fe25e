using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The get-in button over a vehicle. Each vehicle spawns one and stays its vehicle; it is
	/// hidden until the local character stands by the empty vehicle (Character shows it), and
	/// a click starts the hack that gets the character in (BrakerManager, shown by UIMenuHack).
	/// </summary>
	public class UIGetIn : BaseUI
	{
		[SerializeField] private ButtonAdvanced btn;

		private BaseVehicle vehicle;

		/// <summary>One for each vehicle a map holds.</summary>
		public override int PreSpawn
		{
			get { return 8; }
		}

		private void Awake()
		{
			btn.OnClick += OnClick;
		}

		/// <summary>The vehicle it stands over, or null when the vehicle goes; hidden either way.</summary>
		public void SetVehicle(BaseVehicle value)
		{
			vehicle = value;
			SetEnabled(false);
		}

		protected override void OnShow()
		{
			Follow();
		}

		private void LateUpdate()
		{
			Follow();
		}

		/// <summary>Stands at the screen point of the vehicle's UI anchor.</summary>
		private void Follow()
		{
			if (vehicle != null)
			{
				transform.position = Boot.CamMain.Cam.WorldToScreenPoint(vehicle.UIPos.position);
			}
		}

		private void OnClick(ButtonAdvanced button)
		{
			if (vehicle == null || vehicle.HasChar || vehicle.IsDead || !Boot.BrakeManager.CanStartHack())
			{
				return;
			}
			Boot.BrakeManager.Start(vehicle);
		}
	}
}
