namespace Battle_Royale
{
	/// <summary>The phone's vibration, for the platform the game runs on.</summary>
	public interface IVibrator
	{
		void Vibrate(long milliseconds);
	}
}
