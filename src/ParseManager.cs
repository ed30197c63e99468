/// <summary>
/// The game's tuning. A lap of the track takes about 10 to 20 seconds with these values.
/// </summary>
public static class ParseManager
{
	public static int Race_LapMax = 3;
	public static int Race_FinishCountdown = 10;

	// Forward force; with mass 1500 and drag 1 a car tops out near 18 units per second.
	public static float Car_Speed = 27000f;
	// Degrees per second.
	public static float Car_AngularVelocity = 150f;
	public static float Car_SpeedReductionByTurn = 1.2f;
	public static float Car_AI_SpeedReductionByTurn = 1.75f;

	/// <summary>
	/// One weight per bonus after None: Mine, Oil, Booster, Meteor, Shield, Rocket.
	/// </summary>
	public static int[] BonusSelectionWeight = new int[] { 3, 3, 3, 2, 3, 3 };

	public static bool Photon_Room_AllowJoinAfterStart = false;

	public static string String_FBShare = "I'm racing online. Think you can beat me?";
	public static string String_FBShare_TR = "Online yarışıyorum. Beni geçebilir misin?";

	/// <summary>
	/// The message the backend has pushed to this device, empty while there is none.
	/// </summary>
	public static string GetBatchMessage()
	{
		return ParseBackend.PushedMessage;
	}
}
