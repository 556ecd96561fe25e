/*
 * Chat line object that caches its Text on spawn, shows a given message, and clears the text on
 * despawn so a later spawn starts empty. PreSpawn reports 16.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	public class UIChatMessage : BaseObj
	{
		Text _text;

		public override int PreSpawn
		{
			get
			{
				return 16;
			}
		}

		protected override void OnSpawn()
		{
			base.OnSpawn();

			_text = GetComponent<Text>();
		}

		protected override void OnDespawn()
		{
			base.OnDespawn();

			_text.text = string.Empty;
		}

		public void SetMessage(string message)
		{
			_text.text = message;
		}
	}
}
