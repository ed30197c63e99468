using UnityEngine;

public class ShowBanner : MonoBehaviour {

    /// <summary>
    /// Asks for a banner ad on enable, but only if an AdsManager instance exists.
    /// </summary>
    void OnEnable()
    {
        if (Singleton<AdsManager>.Instance)
            Singleton<AdsManager>.Instance.ShowBannerAd();
    }

    void OnDisable()
    {
    }
}
