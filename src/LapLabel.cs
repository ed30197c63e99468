/*
 * Shows the lap as current over maximum. Every game state change resets it to 1/max, and each
 * physics step updates it, but only while the state is Playing.
 */
using UnityEngine;

public class LapLabel : MonoBehaviour
{
    private bool gameStarted;

    private UILabel lapLabel;

    private void Awake()
    {
        lapLabel = GetComponent<UILabel>();
    }

    private void OnEnable()
    {
        EventManager.StateChangeEvent += HandleStateChangeEvent;
    }

    private void OnDisable()
    {
        EventManager.StateChangeEvent -= HandleStateChangeEvent;
    }

    protected void HandleStateChangeEvent(EventManager.States newState)
    {
        gameStarted = newState == EventManager.States.Playing;
        lapLabel.text = "1/" + ParseManager.Race_LapMax;
    }

    private void FixedUpdate()
    {
        if (!gameStarted)
        {
            return;
        }
        // Shows playerLap plus one, so playerLap 0 with a maximum of 3 reads 1/3.
        lapLabel.text = (CarsManager.carMaster.playerLap + 1) + "/" + ParseManager.Race_LapMax;
    }
}
