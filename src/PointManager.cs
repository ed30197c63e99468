/// <summary>
/// The match's points: 10 a kill, and 10 for each car behind the local car when it finished.
/// </summary>
public class PointManager : Singleton<PointManager>
{
	const int POINT_PER_KILL = 10;
	const int POINT_PER_CAR_BEHIND = 10;

	private int matchPoint;

	/// <summary>
	/// Adds the match's points to the saved total; RaceFinishManager calls it once a race.
	/// </summary>
	public void CalculateMatchPoint()
	{
		matchPoint = KillsManager.GetKillsOnMatch() * POINT_PER_KILL;
		Car me = CarsManager.carMaster;
		if (me != null && me.playerFinishPos > 0)
			matchPoint += (CarsManager.cars.Count - me.playerFinishPos) * POINT_PER_CAR_BEHIND;
		CryptoPlayerPrefs.SetInt(Constants.PPStrings.TotalPoint, CryptoPlayerPrefs.GetInt(Constants.PPStrings.TotalPoint, 0) + matchPoint);
	}

	/// <summary>
	/// One coin a point.
	/// </summary>
	public int GetMatchCoin()
	{
		return matchPoint;
	}

	public static void SendTotalPointToLeaderboard()
	{
		SocialManager.Send_HighScorePoint(CryptoPlayerPrefs.GetInt(Constants.PPStrings.TotalPoint, 0));
	}
}
