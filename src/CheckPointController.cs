/*
 * Follows a car's progress through checkpoint triggers, counts a lap each time checkpoint 0 is
 * accepted, and writes a sortable race position to the Car. A checkpoint is accepted only if it is
 * the next expected one or up to four beyond it, so a few missed triggers are forgiven and
 * backward driving is ignored.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour {
    private int lastCheckpoint;
    private Car carScript;

    private void Start()
    {
        carScript = GetComponent<Car>();
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag(Constants.Tags.CheckPoint))
        {
            var targetScript = c.GetComponent<CheckPoint>();
            var targetCheckpoint = targetScript.CheckPointNo;
            var desiredCheckpointNo = (lastCheckpoint + 1) % targetScript.TotalCheckpointsCount;
            // With 20 checkpoints and lastCheckpoint 19, the desired checkpoint is 0, so only
            // checkpoints 0 to 4 count. Since lastCheckpoint starts at 0, checkpoint 0 cannot
            // count until the track wraps around.
            if (desiredCheckpointNo <= targetCheckpoint && desiredCheckpointNo + 5 > targetCheckpoint)
            {
                if (targetCheckpoint == 0)
                {
                    carScript.playerLap++;
                    RaceManager.Instance.ControlLapMax(carScript);
                }
                lastCheckpoint = targetCheckpoint;
                carScript.lastCheckpoint = lastCheckpoint;
                // Weighting laps by 1000 makes a later lap outrank any checkpoint while there are
                // fewer than 1000 checkpoints; lap 2 at checkpoint 7 gives 2007.
                carScript.playerRacePos = carScript.playerLap * 1000 + lastCheckpoint;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (!col.CompareTag(Constants.Tags.CheckPoint)) { return; }
        var targetScript = col.GetComponent<CheckPoint>();
        var targetCheckpoint = targetScript.CheckPointNo;
        // Only the Car's copy moves on to the following checkpoint; the local lastCheckpoint used
        // for acceptance stays unchanged.
        carScript.lastCheckpoint = (targetCheckpoint + 1) % targetScript.TotalCheckpointsCount;
    }
}
