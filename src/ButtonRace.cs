/*
 * Swaps the attached label between localized race and connecting captions, depending on whether
 * Photon is connected and ready.
 */
using UnityEngine;

public class ButtonRace : MonoBehaviour{
    UILabel label;
    string raceLocalizationKey = @"Button_Race";
    string connectingLocalizationKey = @"Button_Connecting";
    void Awake()
    {
        label = GetComponent<UILabel>();
    }
    void FixedUpdate()
    {
        // Checked each physics step, so a dropped connection switches the caption back to
        // connecting.
        if (PhotonNetwork.connectedAndReady)
        {
            label.text = Localization.Get(raceLocalizationKey);
        }
        else
        {
            label.text = Localization.Get(connectingLocalizationKey);
        }
    }
}
