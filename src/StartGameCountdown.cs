using UnityEngine;

/// <summary>
/// Runs the three-second start sequence when EventManager enters Countingdown. It calls Countdown
/// once per second to play a sound, light the start lights, start the game and then hide the
/// lights.
/// </summary>
public class StartGameCountdown : MonoBehaviour
{
    private UILabel countdownLabel;

    private bool countingdown;
    private int secondsLeft = 3;
    private int lightIndex = 2;

    void Awake()
    {
        secondsLeft = 3;
        countdownLabel = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        EventManager.StateChangeEvent += HandleStateChangeEvent;
    }

    void OnDisable()
    {
        EventManager.StateChangeEvent -= HandleStateChangeEvent;
    }

    private void HandleStateChangeEvent(EventManager.States newState)
    {
        if (newState == EventManager.States.Countingdown)
        {
            // This runs on every Countingdown event, even when the countdown is already running.
            PhotonNetwork.room.open = ParseManager.Photon_Room_AllowJoinAfterStart;

            if (countingdown)
                return;

            countingdown = true;
            Countdown();
        }
    }

    private void Countdown()
    {
        // The ticks go like this. Tick 1 plays 3 and lights red, because 2 - 2 = 0. Tick 2 plays 2
        // and lights orange. Tick 3 plays 1 and lights green. Tick 4 plays 0, reaches -1, starts
        // the game and hides the lights. Tick 5 plays nothing, reaches -2, clears the label and
        // schedules no further tick.
        if (secondsLeft >= 0)
            SoundManager.Instance.PlaySFX_Countdown(secondsLeft);

        secondsLeft--;
        StartLights.Instance.LightUpLights(lightIndex - secondsLeft);

        if (secondsLeft == -1)
        {
            countdownLabel.text = string.Empty;
            EventManager.StartGame();
            StartLights.Instance.gameObject.SetActive(false);
        }
        else if (secondsLeft < -1)
        {
            countdownLabel.text = string.Empty;
        }

        if (secondsLeft > -2)
            Invoke("Countdown", 1);
    }
}
