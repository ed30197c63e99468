/*
 * Runs the countdown that starts when the first racer finishes. The first call to
 * PlayerFinishedRace begins a chain of Countdown calls, one per second, that shows the seconds
 * left on a UILabel. When the time runs out, it plays the lose sound if the local player did not
 * finish, and switches EventManager to Finished. The chain stops early and clears the label if the
 * state is already Finished or Ended.
 */
using UnityEngine;

public class FinishGameCountdown : Singleton<FinishGameCountdown>
{
    private UILabel countdownLabel;

    private bool countingdown;
    private int secondsLeft = 10;
    private bool playerMeFinished;

    void Awake()
    {
        countdownLabel = GetComponent<UILabel>();
        secondsLeft = ParseManager.Race_FinishCountdown;
    }

    public void PlayerFinishedRace(bool isPlayerMe)
    {
        // Once the countdown is running, later finishers are ignored, so only the call that starts
        // it decides playerMeFinished.
        if (countingdown)
            return;

        if (playerMeFinished)
            return;

        secondsLeft = ParseManager.Race_FinishCountdown;
        // The guard above makes playerMeFinished false here, so this line stores isPlayerMe.
        playerMeFinished = !playerMeFinished && isPlayerMe;
        countingdown = true;
        Countdown();
    }

    private void Countdown()
    {
        if (EventManager.state == EventManager.States.Finished || EventManager.state == EventManager.States.Ended)
        {
            countdownLabel.text = string.Empty;
            return;
        }

        // For example, with Race_FinishCountdown = 3, the ticks show 3, 2 and 1. The fourth tick
        // writes 0, then drops the value to -1 and clears the label in the same call, which ends
        // the race.
        countdownLabel.text = secondsLeft.ToString();
        secondsLeft--;

        if (secondsLeft == -1)
        {
            if (!playerMeFinished)
            {
                SoundManager.Instance.PlaySFX_FinishLose();
            }

            countdownLabel.text = string.Empty;
            EventManager.ChangeState(EventManager.States.Finished);
        }

        if (secondsLeft > -1)
            Invoke("Countdown", 1);
    }
}
