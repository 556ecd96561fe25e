using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The player's link to the platform's social service, where achievements live: Init signs
	/// the local user in.
	/// </summary>
	public class SocialController
	{
		public virtual void Init()
		{
			Social.localUser.Authenticate(success => Debug.Log("Social sign-in: " + (success ? "signed in" : "failed")));
		}
	}
}
