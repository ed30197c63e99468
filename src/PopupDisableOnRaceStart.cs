using UnityEngine;

/// <summary>
/// Closes this popup and hides the menu shade when the race moves to the Countingdown or Finished
/// state.
/// </summary>
public class PopupDisableOnRaceStart : MonoBehaviour {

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
        if (newState == EventManager.States.Countingdown ||
            newState == EventManager.States.Finished)
        {
            // Deactivating the object runs OnDisable, which unsubscribes this handler.
            gameObject.SetActive(false);
            MenuManager.ToggleShade(false);
        }
    }

}
