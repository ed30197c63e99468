/*
 * Shows the tutorial overlay only until it has been seen once. Twenty seconds after a race enters
 * Playing, it stores the shown flag, fades out over two seconds and destroys itself; on later
 * loads it is destroyed in Awake.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    private void Awake()
    {
        //If Tutorial Shown Already 
        if (CryptoPlayerPrefsX.GetBool(Constants.PPStrings.TutorialShown, false))
        {
            // Destroy takes effect at the end of the frame, so OnEnable still subscribes and
            // OnDisable unsubscribes, keeping the event handler paired.
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        EventManager.StateChangeEvent += HandleStateChangeEvent;
    }

    private void OnDisable()
    {
        EventManager.StateChangeEvent -= HandleStateChangeEvent;
    }

    private void HandleStateChangeEvent(EventManager.States newState)
    {
        if(newState == EventManager.States.Playing)
        {
            Invoke("_DisableTutorial", 20);
        }
    }

    private void _DisableTutorial()
    {
        // The flag is stored before the fade begins, so the tutorial counts as shown even if the
        // scene changes during the fade.
        CryptoPlayerPrefsX.SetBool(Constants.PPStrings.TutorialShown, true);

        TweenAlpha.Begin(gameObject, 2, 0);
        Destroy(gameObject, 2);
    }
}
