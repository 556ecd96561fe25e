/*
 * A BaseObj that exposes a view GameObject set in the inspector.
 */
using UnityEngine;

namespace Battle_Royale
{
	public class CharacterJacket : BaseObj
	{
		public override int PreSpawn { get { return 8; } }

		[SerializeField]
		private GameObject _view;
		public GameObject View { get { return _view; } }
	}
}
