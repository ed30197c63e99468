using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives each finished car its finish position and ranking row, and opens the finish screen
/// when the local race is over.
/// </summary>
public class RaceFinishManager : Singleton<RaceFinishManager>
{
	[SerializeField]
	private GameObject finishScreen;
	[SerializeField]
	private UIGrid finishGrid;

	private int finishedCount;
	private bool meFinished;

	/// <summary>
	/// Called for every finish, more than once a car; only cars without a row are placed.
	/// </summary>
	public void PlayerFinishedRace()
	{
		List<Car> finished = CarsManager.GetCars().FindAll(c => c.playerFinishTime > 0 && c.finishRankUser == null);
		finished.Sort((a, b) => a.playerFinishTime.CompareTo(b.playerFinishTime));
		foreach (Car car in finished)
			_AddFinishRow(car);
		finishGrid.enabled = true;
	}

	void _AddFinishRow(Car car)
	{
		car.playerFinishPos = ++finishedCount;
		FinishRankUser row = Instantiate(car.finishRankUserPrefab, Vector3.zero, Quaternion.identity).GetComponent<FinishRankUser>();
		row.transform.SetParent(finishGrid.transform, false);
		// The grid orders its rows by name.
		row.name = car.playerFinishPos.ToString();
		row.nameLabel.text = car.carAI ? car.carAIName : car.photonView.owner.name;
		row.rankLabel.text = car.playerFinishPos + ".";
		row.scoreLabel.text = (car.playerFinishTime - RaceManager.raceStartTime).ToString("F2");
		if (car.photonView.isMine && !car.carAI)
			foreach (UILabel l in row.GetComponentsInChildren<UILabel>(true))
				l.color = Constants.Colors.FinishPlayerBlue;
		car.finishRankUser = row;
	}

	/// <summary>
	/// The local race is over, by laps or by the finish countdown.
	/// </summary>
	public void PlayerMeFinishedRace()
	{
		if (meFinished) return;
		meFinished = true;
		PointManager.Instance.CalculateMatchPoint();
		CoinManager.GainCoin(PointManager.Instance.GetMatchCoin());
		StartCoroutine(_OpenFinishScreen());
	}

	/// <summary>
	/// Opens on the next frame, once the PlayerFinishedRace RPC sent after this call has set the race time.
	/// </summary>
	IEnumerator _OpenFinishScreen()
	{
		yield return null;
		finishScreen.SetActive(true);
	}
}
