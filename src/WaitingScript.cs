using UnityEngine;

/// <summary>
/// Counts down the shared pre-race wait while the player is in a Photon room. It shows the seconds
/// left, adds up to three AI players at random times along the way, and asks RaceManager to start
/// the race when the time reaches zero.
/// </summary>
public class WaitingScript : MonoBehaviour {

    private UILabel waitingLabel;
    private Font defaultFont;
    private float[] addAITimes;

    // Localization Keys
    private string timeLeftForStartLocalizationKey = "TimeLeft_Start";

	void Awake () 
    {
        waitingLabel = GetComponent<UILabel>();
        _UpdateLabel();
	}

    void OnEnable()
    {
        if (defaultFont == null)
        {
            // The label's own font is cached the first time, so it can be restored after the Thai
            // font has been used.
            defaultFont = GetComponent<UILabel>().trueTypeFont;
        }

        if (Localization.language == "Thai")
        {
            waitingLabel.trueTypeFont = GameManager.Instance.thaiFont;
        }
        else if (defaultFont != null)
        {
            waitingLabel.trueTypeFont = defaultFont;
        }

        addAITimes = new float[3];
        // Random.Range(-2, 2) returns -2 to 1 for ints, so each threshold lies 3 to 6 s below the
        // previous one. For example, with 30 s left, draws of 0 and 1 give 25 and 19.
        addAITimes[0] = RaceManager.raceStartCountdown - 5 - UnityEngine.Random.Range(-2, 2);
        addAITimes[1] = addAITimes[0] - 5 - UnityEngine.Random.Range(-2, 2);
        addAITimes[2] = addAITimes[1] - 5 - UnityEngine.Random.Range(-2, 2);
    }

    void HandleWaitingTimeReachedEvent()
    {
    }

    void Update () 
    {
        if (!PhotonNetwork.inRoom)
            return;

        if (EventManager.state == EventManager.States.Countingdown)
            return;

        float before = RaceManager.raceStartCountdown;
        RaceManager.raceStartCountdown -= Time.deltaTime;
        _UpdateLabel();

        // An AI is added for each threshold that the countdown crossed during this frame, so each
        // threshold fires once.
        foreach(float time in addAITimes)
            if (before >= time && RaceManager.raceStartCountdown < time)
                RaceManager.Instance.AddAIPlayer();


        if (RaceManager.raceStartCountdown <= 0)
            RaceManager.ControlRaceStart();
	}

    private void _UpdateLabel()
    {
        // The seconds are truncated, so 4.9 shows as 4.
        waitingLabel.text = Localization.Get(timeLeftForStartLocalizationKey) + " " + (int)RaceManager.raceStartCountdown;
    }
}
