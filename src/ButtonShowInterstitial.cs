/*
 * Passes a click on this object to the ad manager's attempt to show the game-over interstitial ad.
 */
using UnityEngine;

public class ButtonShowInterstitial : MonoBehaviour
{

	void OnClick () 
    {
        Singleton<AdsManager>.Instance.AttemptShowGameOverInterstitial();
	}
}
