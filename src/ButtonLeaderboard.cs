/*
 * On click, submits total points, total kills and, when a master car exists, its race time to the
 * leaderboards. It then plays the menu button sound and opens the leaderboard UI.
 */
using UnityEngine;

public class ButtonLeaderboard : MonoBehaviour 
{
    private void OnClick()
    {
        PointManager.SendTotalPointToLeaderboard();
        KillsManager.SendTotalKillToLeaderboard();
        if (CarsManager.carMaster)
        {
            SocialManager.Send_HighScoreBestTime(CarsManager.carMaster.playerRaceTime);
        }
        Debug.Log("Social User Authenticated: " + Social.localUser.authenticated);
        SoundManager.Instance.PlaySFX_MenuButton();
        Social.ShowLeaderboardUI();
    }
}
