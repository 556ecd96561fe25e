using System.Collections.Generic;
using PlayFab;

namespace Battle_Royale
{
	/// <summary>
	/// The game's account on the cloud service: signs in with the profile's id when made, then
	/// sets the nick (taking it back when another player has it), keeps the saved profile there
	/// and shows the messages waiting for the player.
	/// </summary>
	public class PlayFabClient
	{
		private const string ProfileKey = "profile";

		public string PlayFabId { get; private set; }

		public PlayFabClient()
		{
			PlayFabId = PlayFabService.LoginWithCustomId(Boot.Data.Profile.guid.ToString());
		}

		/// <summary>The profile already holds nick; a taken name puts oldNick back and says so.</summary>
		public void SetNick(string nick, string oldNick)
		{
			if (!PlayFabService.UpdateDisplayName(PlayFabId, nick))
			{
				Boot.Data.Profile.nick = oldNick;
				Boot.UIRoot.Main.SetNick(oldNick);
				Boot.UIRoot.Main.NameNotAvalible();
			}
			Boot.Data.Save();
		}

		public void SaveProfile(string json)
		{
			PlayFabService.UpdateUserData(PlayFabId, ProfileKey, json);
		}

		/// <summary>Shows the waiting messages in the message box, one after another.</summary>
		public void GetMessages()
		{
			ShowMessage(PlayFabService.TakeMessages(PlayFabId), 0);
		}

		private void ShowMessage(List<PlayFabMessage> messages, int index)
		{
			if (index < messages.Count)
			{
				Boot.UIRoot.MessageBox.ShowMessage(messages[index].Title, messages[index].Text, () => ShowMessage(messages, index + 1));
			}
		}
	}
}
