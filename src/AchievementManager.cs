using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Order must match the Achievements enum, since the enum value is used as the index.
    /// </summary>
    public static string[] AchievementIDs = {"ACHIEVEMENT_ID_START_PLAYING",
                                             "ACHIEVEMENT_ID_WINNER",
                                             "ACHIEVEMENT_ID_NEW_CAR",
                                             "ACHIEVEMENT_ID_MORE_CARS",
                                             "ACHIEVEMENT_ID_CHAMPION"};

    /// <summary>
    /// Must equal the length of AchievementIDs and the enum count.
    /// </summary>
    static int achievementAmount = 5;

    public enum Achievements
    {
        StartPlaying,
        Winner,
        NewCar,
        MoreCars,
        Champion
    }

    static GameAchievement[] ActiveAchievements;

    void Awake()
    {
        _Init();
    }
    void _Init()
    {
        ActiveAchievements = new GameAchievement[achievementAmount];

        for (int i = 0; i < achievementAmount; i++)
        {
            ActiveAchievements[i] = new GameAchievement(i);
        }
    }
    /// <summary>
    /// Throws if called before any AchievementManager has woken up, since the array is made in
    /// Awake.
    /// </summary>
    public static void CompleteAchievement(Achievements achievement)
    {
        int achievementIndex = (int)achievement;

        if (!ActiveAchievements[achievementIndex].isCompleted)
        {
            ActiveAchievements[achievementIndex].CompleteAchievement();
        }
    }

}
