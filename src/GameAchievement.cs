using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameAchievement : MonoBehaviour
{
    public bool isCompleted;

    int achievementIndex;
    string achievementID;
    string achievementPPString;

    public GameAchievement(int index)
    {
        achievementIndex = index;
        achievementID = AchievementManager.AchievementIDs[achievementIndex];
        // The ID doubles as the saved-preference key.
        achievementPPString = AchievementManager.AchievementIDs[achievementIndex];
        _CheckStatus();
    }

    void _CheckStatus()
    {
        isCompleted = CryptoPlayerPrefsX.GetBool(achievementPPString, false);
    }

    public void CompleteAchievement()
    {
        // Marked complete for this session at once, but saved only after the platform confirms, so
        // an unconfirmed report is tried again next launch.
        isCompleted = true;
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(achievementID, 1000, (bool success) =>
            {
                if (success)
                {
                    CryptoPlayerPrefsX.SetBool(achievementPPString, true);
                    _CheckStatus();
                }
            });
        }
    }
}
