/*
 * At scene start, shows the return-menu interstitial once if ButtonReturnMenu set the static flag,
 * then clears the flag.
 */
using UnityEngine;

public class ShowInterstReturnMenu : MonoBehaviour {

	public static bool shouldShowAd = false;

	private void Start () {
		if (shouldShowAd) {
			shouldShowAd = false;
			AdsManager.Instance.AttemptShowReturnMenuInterstitial();
		}
	}
}
