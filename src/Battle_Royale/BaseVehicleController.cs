using System;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// Drives a vehicle. Move takes the driver's input (steering, accel, footbrake, handbrake, as the
	/// stick gives them) and each frame the owner's vehicle speeds up, brakes, reverses, coasts and
	/// turns by it, spinning and steering its wheels; the wheel angles and the engine revs are kept
	/// for the network and the engine sound. The get-in zone is open only while the seat is free.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class BaseVehicleController : MonoBehaviour
	{
		private const float MsToKph = 3.6f;
		private const float RevsChangeRate = 2f;

		[SerializeField] private Transform[] frontWheels;
		[SerializeField] private Transform[] rearWheels;
		[SerializeField] private BoxCollider getInZone;
		[SerializeField] private float maxSpeedKPH = 90f;
		[SerializeField] private float maxReverseSpeedKPH = 25f;
		[SerializeField] private float acceleration = 8f;
		[SerializeField] private float brakeDeceleration = 20f;
		[SerializeField] private float coastDeceleration = 4f;
		[SerializeField] private float turnSpeed = 70f;
		[SerializeField] private float maxSteerAngle = 30f;
		[SerializeField] private float wheelRadius = 0.4f;
		[Range(0f, 1f)]
		[SerializeField] private float idleRevs = 0.2f;

		protected Rigidbody m_Rigidbody;
		private BaseVehicle vehicle;

		private float steerInput;
		private float accelInput;
		private float footbrakeInput;
		private float handbrakeInput;
		private float speed;
		private float revs;
		private Vector3 frontWheelsRot;
		private float rearWheelsRot;

		/// <summary>Speed along the vehicle's forward in km/h, whichever way it goes.</summary>
		public float SpeedKPH { get { return Mathf.Abs(speed) * MsToKph; } }

		/// <summary>Engine revs, 0 (off) to 1 (flat out); idle while a driver sits and the vehicle stands.</summary>
		public float Revs { get { return revs; } }

		public virtual bool IsMove { get { return speed != 0f; } }

		/// <summary>Front wheels' local angles: x their spin, y their steering.</summary>
		public Vector3 FrontWheelsRot { get { return frontWheelsRot; } }

		/// <summary>Rear wheels' spin angle.</summary>
		public float RearWheelsRot { get { return rearWheelsRot; } }

		private float MaxForward { get { return maxSpeedKPH / MsToKph; } }

		private float MaxBackward { get { return maxReverseSpeedKPH / MsToKph; } }

		private void Awake()
		{
			m_Rigidbody = GetComponent<Rigidbody>();
			vehicle = GetComponent<BaseVehicle>();
		}

		protected virtual void Start()
		{
			vehicle.InVehicle += OnInVehicle;
			vehicle.OutVehicle += OnOut;
		}

		private void OnDestroy()
		{
			if (vehicle != null)
			{
				vehicle.InVehicle -= OnInVehicle;
				vehicle.OutVehicle -= OnOut;
			}
		}

		/// <summary>Whatever the kind of vehicle, it stops where the driver leaves it.</summary>
		private void OnOut(object sender, EventArgs e)
		{
			speed = 0f;
			steerInput = 0f;
			OnOutVehicle(sender, e);
		}

		/// <summary>The driver's input: steering -1..1; accel above 0 drives on, footbrake below 0 brakes
		/// and then reverses; handbrake 0..1 brakes whichever way the vehicle goes.</summary>
		public virtual void Move(float steering, float accel, float footbrake, float handbrake)
		{
			steerInput = Mathf.Clamp(steering, -1f, 1f);
			accelInput = Mathf.Clamp(accel, 0f, 1f);
			footbrakeInput = -Mathf.Clamp(footbrake, -1f, 0f);
			handbrakeInput = Mathf.Clamp(handbrake, 0f, 1f);
		}

		/// <summary>A driver got in: the body is handed to physics.</summary>
		public virtual void InVehicleAll()
		{
			m_Rigidbody.isKinematic = false;
		}

		/// <summary>The driver got out: the body is held still again.</summary>
		public virtual void OutVehicleAll()
		{
			m_Rigidbody.isKinematic = true;
		}

		/// <summary>This client's character took the wheel: the engine starts at idle.</summary>
		protected virtual void OnInVehicle(object sender, EventArgs e)
		{
			revs = idleRevs;
		}

		/// <summary>The driver left: the body keeps no motion.</summary>
		protected virtual void OnOutVehicle(object sender, EventArgs e)
		{
			m_Rigidbody.velocity = Vector3.zero;
			m_Rigidbody.angularVelocity = Vector3.zero;
		}

		/// <summary>No more driving input, so the empty vehicle coasts to a stop.</summary>
		public void ResetAccelInput()
		{
			steerInput = 0f;
			accelInput = 0f;
			footbrakeInput = 0f;
			handbrakeInput = 0f;
		}

		public void ResetRevs()
		{
			revs = 0f;
		}

		public void SetFrontWheelsRot(Vector3 rot)
		{
			frontWheelsRot = rot;
			ApplyWheels();
		}

		public void SetRearWheelsRot(float rot)
		{
			rearWheelsRot = rot;
			ApplyWheels();
		}

		private void Update()
		{
			if (getInZone != null)
			{
				getInZone.enabled = vehicle.LackChar;
			}
			if (!vehicle.IsMine)
			{
				return;
			}
			Drive(Time.deltaTime);
		}

		/// <summary>One frame: speed goes toward what the pedals ask at the acceleration, or toward
		/// zero at the brake or coast rate; the body turns by the steering in proportion to the
		/// speed (the other way when reversing) and moves along its forward.</summary>
		private void Drive(float dt)
		{
			float drive = accelInput - footbrakeInput;
			float wanted = drive >= 0f ? drive * MaxForward : drive * MaxBackward;
			float rate;
			if (handbrakeInput > 0f)
			{
				wanted = 0f;
				rate = brakeDeceleration * handbrakeInput;
			}
			else if (drive == 0f)
			{
				rate = coastDeceleration;
			}
			else if (speed * wanted < 0f)
			{
				rate = brakeDeceleration;
			}
			else
			{
				rate = acceleration;
			}
			speed = Toward(speed, wanted, rate * dt);

			float speedShare = Mathf.Clamp(speed / MaxForward, -1f, 1f);
			if (speed != 0f)
			{
				float yaw = steerInput * turnSpeed * speedShare * dt;
				m_Rigidbody.MoveRotation(m_Rigidbody.rotation * Quaternion.Euler(0f, yaw, 0f));
				m_Rigidbody.MovePosition(m_Rigidbody.position + transform.forward * speed * dt);
			}

			float spin = (rearWheelsRot + speed * dt / wheelRadius * Mathf.Rad2Deg) % 360f;
			rearWheelsRot = spin;
			frontWheelsRot = new Vector3(spin, steerInput * maxSteerAngle, 0f);
			ApplyWheels();

			float revsWanted = vehicle.HasChar ? Mathf.Lerp(idleRevs, 1f, Mathf.Abs(speedShare)) : 0f;
			revs = Toward(revs, revsWanted, RevsChangeRate * dt);
		}

		/// <summary>current moved toward target by at most step, e.g. Toward(5, 0, 2) is 3.</summary>
		private static float Toward(float current, float target, float step)
		{
			if (Mathf.Abs(target - current) <= step)
			{
				return target;
			}
			return current + Mathf.Sign(target - current) * step;
		}

		private void ApplyWheels()
		{
			for (int i = 0; i < frontWheels.Length; i++)
			{
				frontWheels[i].localRotation = Quaternion.Euler(frontWheelsRot);
			}
			for (int i = 0; i < rearWheels.Length; i++)
			{
				rearWheels[i].localRotation = Quaternion.Euler(rearWheelsRot, 0f, 0f);
			}
		}
	}
}
