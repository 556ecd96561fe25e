namespace Battle_Royale
{
	/// <summary>
	/// The player's actions that spend or earn what the profile holds. Here the radios: one is
	/// earned by watching an ad in the radio shop and spent in battle to call in a supply crate.
	/// </summary>
	public partial class Game
	{
		/// <summary>
		/// Spends a radio to call a supply crate down where the player's living character stands;
		/// with no radio, or no living character, nothing happens.
		/// </summary>
		public void RadioSpawn()
		{
			var self = Boot.NetGame.SelfPlayer;
			if (Boot.Data.Profile.radios <= 0 || self == null || self.Character == null || self.Character.IsDead)
			{
				return;
			}
			Boot.Data.AddRadios(-1);
			self.Character.NetRadioDrop();
		}

		/// <summary>Gives the player a radio, the reward of the radio shop's ad.</summary>
		public void TakeRadio()
		{
			Boot.Data.AddRadios(1);
		}
	}
}
