using UnityEngine;

/// <summary>
/// Attempts to show the game-over interstitial ad each time this object is enabled.
/// </summary>
public class ShowAdOnGameOver : MonoBehaviour {

	void OnEnable () 
    {
        Singleton<AdsManager>.Instance.AttemptShowGameOverInterstitial();
	}
}
