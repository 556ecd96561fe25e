using System;

namespace Battle_Royale
{
	/// <summary>
	/// Hands out the characters' group ids on the master: each character a group of its own, or
	/// in Group mode squads of SquadSize sharing one. Characters that switch sides (zombies) all
	/// join one shared side. Every client records the ids it hears of, so that the counting goes
	/// on from the highest one.
	/// </summary>
	public class IDCreator
	{
		public const int SquadSize = 4;

		private int lastID;

		private int squadFill;

		private int switchedSide = -1;

		/// <summary>Starts a match: no squad is filling and nobody has switched sides.</summary>
		public void Reset()
		{
			squadFill = 0;
			switchedSide = -1;
		}

		/// <summary>The group of a character joining the match.</summary>
		public int GetID()
		{
			if (Boot.GameModeHandler != null && Boot.GameModeHandler.GameMode == GameMode.Group)
			{
				if (squadFill == 0 || squadFill >= SquadSize)
				{
					lastID++;
					squadFill = 0;
				}
				squadFill++;
				return lastID;
			}
			return ++lastID;
		}

		/// <summary>The group a character of group currentID switches to: the side every switched
		/// character shares, made at the first switch; one already on it gets a group of its own.</summary>
		public int GetID(int currentID)
		{
			if (switchedSide < 0)
			{
				switchedSide = ++lastID;
			}
			return currentID == switchedSide ? ++lastID : switchedSide;
		}

		public void SetLastID(int id)
		{
			lastID = Math.Max(lastID, id);
		}
	}
}
