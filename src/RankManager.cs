/*
 * Keeps the on-screen ranking in race order. Each frame it sorts its car snapshot by
 * playerRacePos, renames and relabels each car's rank entry, and counts a win when the local
 * human's car leads a finished race. The snapshot is taken in Start and refreshed whenever
 * CarsManager raises OnCarUpdated.
 */
using UnityEngine;

public class RankManager : Singleton<RankManager>
{
    /// <summary>
    /// This is set to Finished after the first counted win, so the same race cannot count again in
    /// later frames.
    /// </summary>
    private EventManager.States state;

    [SerializeField]
    private UIGrid gridScript;

    private Car[] cars;

    void Start()
    {
        cars = CarsManager.GetCars().ToArray();
    }

    void Update()
    {
        _HandleRankBoard();
    }

    //--Handle Rank Board
    private void _HandleRankBoard()
    {
        if (cars.Length < 1)
            return;

        //Sort Array with highest rank
        Car tempCar = null;

        //#1
        for (int i = 0; i < cars.Length; i++)
        {
            // This is a bubble sort in descending playerRacePos order. The strict comparison keeps
            // tied cars in their current order; for example, values 1, 3, 2 end as 3, 2, 1.
            for (int j = 0; j < cars.Length - 1; j++)
            {
                if (cars[j].playerRacePos < cars[j + 1].playerRacePos)
                {
                    tempCar = cars[j + 1];
                    cars[j + 1] = cars[j];
                    cars[j] = tempCar;
                }
            }
        }

        //#2
        for (int i = 0; i < cars.Length; i++)
        {
            // Entries are named "0", "1" and so on in rank order, while the labels read "1.", "2."
            // and so on.
            cars[i].rankUser.name = i.ToString();

            // A win counts once a race: the race is finished with the local human's car first.
            if (i == 0 && cars[i].photonView.isMine && !cars[i].carAI && EventManager.state == EventManager.States.Finished && state != EventManager.States.Finished)
            {
                state = EventManager.States.Finished;
                AchievementManager.CompleteAchievement(AchievementManager.Achievements.Winner);

                int winCount = CryptoPlayerPrefs.GetInt(Constants.PPStrings.WinCount, 0);
                winCount++;

                CryptoPlayerPrefs.SetInt(Constants.PPStrings.WinCount, winCount);

                // For example, a stored 99 becomes 100 and unlocks Champion. The unlock call also
                // repeats on every later win.
                if(winCount >= 100)
                {
                    AchievementManager.CompleteAchievement(AchievementManager.Achievements.Champion);
                }
            }

            cars[i].rankUser.rankLabel.text = (i + 1) + ".";
        }
        gridScript.enabled = true;
    }

    private void OnEnable()
    {
        CarsManager.OnCarUpdated += HandleOnCarUpdated;
    }

    private void OnDisable()
    {
        CarsManager.OnCarUpdated -= HandleOnCarUpdated;
    }

    private void HandleOnCarUpdated()
    {
        cars = CarsManager.GetCars().ToArray();
    }
}
