/*
 * Drives a tank-type vehicle on top of the base vehicle controller. It switches the engine audio
 * between idle and driving clips, and turns physics on or off as a driver enters or leaves.
 * Entering activates the wheel colliders and makes the rigidbody dynamic, while leaving, enabling
 * and disabling keep it kinematic. The public Move tracks the isStay/isMove pair so a clip
 * restarts only on a state change, then passes the input to the base controller. The private Move
 * and Turn move the rigidbody directly from the stored input fields instead of through wheel
 * physics.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Battle_Royale
{
    public class TankController : BaseVehicleController
    {
        public int m_PlayerNumber = 1;
        public float m_Speed = 12f;
        public float m_TurnSpeed = 180f;
        public AudioSource m_MovementAudio;
        public AudioClip m_EngineIdling;
        public AudioClip m_EngineDriving;
        public float m_PitchRange = 0.2f;

        /// <summary>
        /// When false, Turn does nothing unless the tank is moving.
        /// </summary>
        public bool canRotateInIdle = false;

        string m_MovementAxisName;
        string m_TurnAxisName;
        float m_MovementInputValue;
        float m_TurnInputValue;
        float m_OriginalPitch;
        ParticleSystem[] m_particleSystems;
        [SerializeField] GameObject wheelCollidersParent;

        private Vector3 _lastPosition = Vector3.zero;
        /// <summary>
        /// isStay and isMove always hold opposite values, because every assignment sets them as a
        /// pair; together they decide when the engine clip must be swapped.
        /// </summary>
        private bool isStay = true;
        private bool isMove;

        public override bool IsMove
        {
            get { return isMove; }
        }

        public override void InVehicleAll()
        {
            wheelCollidersParent.SetActive(true);
            m_Rigidbody.isKinematic = false;
        }

        public override void OutVehicleAll()
        {
            m_Rigidbody.isKinematic = true;
            wheelCollidersParent.SetActive(false);
        }

        /// <summary>
        /// Starts the idle clip; the switch to the driving clip waits for non-zero acceleration in
        /// Move.
        /// </summary>
        protected override void OnInVehicle(object sender, EventArgs e)
        {
            if (m_MovementAudio != null)
            {
                m_MovementAudio.clip = m_EngineIdling;
                m_MovementAudio.Play();
            }
        }

        protected override void OnOutVehicle(object sender, EventArgs e)
        {
            if (m_MovementAudio != null)
            {
                m_MovementAudio.Stop();
            }

            // Resetting to the idle state makes the next non-zero accel count as a transition, so
            // the driving clip plays again. Clearing the velocities stops leftover motion after
            // the driver leaves.
            isStay = true;
            isMove = false;
            m_TurnInputValue = 0f;
            m_Rigidbody.velocity = Vector3.zero;
            m_Rigidbody.angularVelocity = Vector3.zero;
        }

        public override void Move(float steering, float accel, float footbrake, float handbrake)
        {

            // Example: accel 0.5 while idle plays the driving clip once. Further 0.5 calls match
            // neither branch because isMove is already true, and a later accel of 0 switches back
            // to idle.
            if (accel == 0 && !isStay)
            {
                if (m_MovementAudio != null)
                {
                    m_MovementAudio.clip = m_EngineIdling;
                    m_MovementAudio.Play();
                }

                isStay = true;
                isMove = false;
            }
            else if (accel != 0 && !isMove)
            {
                if (m_MovementAudio != null)
                {
                    m_MovementAudio.clip = m_EngineDriving;
                    m_MovementAudio.Play();
                }

                isMove = true;
                isStay = false;
            }

            base.Move(steering, accel, footbrake, handbrake);
        }

        protected override void Start()
        {
            base.Start();
            // Wheel colliders stay off until a driver enters, matching the kinematic rigidbody set
            // in OnEnable.
            wheelCollidersParent.SetActive(false);
        }

        private void OnEnable()
        {
            m_Rigidbody.isKinematic = true;
            m_MovementInputValue = 0f;
            m_TurnInputValue = 0f;
        }

        private void OnDisable()
        {
            m_Rigidbody.isKinematic = true;
            wheelCollidersParent.SetActive(false);
        }

        /// <summary>
        /// Steps the rigidbody along its forward axis by input × m_Speed × frame time. For example,
        /// input 1, speed 12 and 0.02 s move it 0.24 units.
        /// </summary>
        private void Move()
        {
            if (m_MovementInputValue != 0)
            {
                // Velocities are zeroed so physics motion does not add to the scripted step.
                m_Rigidbody.velocity = Vector3.zero;
                m_Rigidbody.angularVelocity = Vector3.zero;

                Vector3 movement = transform.forward * m_MovementInputValue * m_Speed * Time.deltaTime;
                Vector3 newPosition = m_Rigidbody.position + movement;

                newPosition.y = 0;

                m_Rigidbody.MovePosition(newPosition);
                m_Rigidbody.AddForce(0, -9.8f, 0);

                if (!isMove)
                {
                    if (m_MovementAudio != null)
                    {
                        m_MovementAudio.clip = m_EngineDriving;
                        m_MovementAudio.Play();
                    }

                    isMove = true;
                    isStay = false;
                }

                // If the tank has tilted more than 10 degrees from upright, it is moved back to
                // the last position recorded while upright; otherwise the current position becomes
                // that fallback.
                if (Vector3.Angle(transform.up, Vector3.up) > 10f)
                {
                    m_Rigidbody.MovePosition(_lastPosition);
                }
                else
                {
                    _lastPosition = m_Rigidbody.position;
                }
            }
        }

        private void Turn()
        {
            if (!canRotateInIdle && !isMove)
            {
                return;
            }

            if (m_TurnInputValue != 0)
            {
                // Damps the existing linear and angular velocity by 10% on each turning step.
                m_Rigidbody.velocity = m_Rigidbody.velocity * 0.9f;
                m_Rigidbody.angularVelocity = m_Rigidbody.angularVelocity * 0.9f;

                // Yaw per step is input × m_TurnSpeed × frame time, e.g. input 1, 180 and 0.02 s
                // give 3.6 degrees.
                float turn = m_TurnInputValue * m_TurnSpeed * Time.deltaTime;

                Quaternion turnRotation = Quaternion.Euler(0f, turn, 0f);

                m_Rigidbody.MoveRotation(m_Rigidbody.rotation * turnRotation);

                // The input is consumed, so each stored turn value rotates the tank only once.
                m_TurnInputValue = 0f;
            }
        }
    }
}
