using System;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// One of the lobby's scenes. The hangar skin is its main person; Init starts the scene's idle
	/// loop on its animator, and LobbyAnimatorAction plays the scene's action and calls back when
	/// it has run its length.
	/// </summary>
	public class LobbyObjectEventController : MonoBehaviour
	{
		[SerializeField] private Animator animator;
		[SerializeField] private float actionLength = 3f;

		private GameObject mainPerson;

		public void SetMain_Person(GameObject person)
		{
			mainPerson = person;
		}

		public void Init()
		{
			animator.SetBool("HasPerson", mainPerson != null);
			animator.SetTrigger("Idle");
		}

		public void LobbyAnimatorAction(Action callback)
		{
			animator.SetTrigger("Action");
			Boot.WaitTime(actionLength, callback);
		}
	}
}
