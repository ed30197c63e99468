/*
 * A game-over reward button that pays Constants.GameOverCoin for a Facebook share, a tweet or a
 * rewarded video, depending on itemType. On enable it subscribes to the share-sheet completion
 * events, resets usedOnce and builds the share text from this match's kills and the master car's
 * race time, in Turkish when the system language is Turkish. A click shows the blocking shade and
 * starts the share or the ad, and the matching handler later hides the shade and pays. A
 * successful share locks the button until it is next enabled; the video path never sets usedOnce.
 */
using UnityEngine;

public class GameOverPrizeItem : MonoBehaviour {
    

    public enum GameOverPrizes {
        FBShare,
        Tweet,
        VideoAd
    }

    private bool usedOnce = false;
    public GameOverPrizes itemType;

    private string shareString;

    /// <summary>
    /// {0} is the match kill count and {1} the master car's race time.
    /// </summary>
    private string shareStringEn = "I Destroyed {0} cars in {1} seconds. Think YOU can do better ?";
    private string shareStringTr = "{1} Saniyede {0} araba patlattım. Gel birlikte kapışalım!";

    private void OnEnable () {
        // Every enabled GameOverPrizeItem receives both events, so each handler checks itemType
        // before paying.
        ShareSheets.facebookComposerCompletedEvent += HandlefacebookComposerCompletedEvent;
        ShareSheets.tweetSheetCompletedEvent += HandletweetSheetCompletedEvent;
		usedOnce = false;
        _ToggleButton();
        if (Application.systemLanguage == SystemLanguage.Turkish)
        {
            shareString = string.Format(shareStringTr, KillsManager.GetKillsOnMatch(), CarsManager.carMaster.playerRaceTime);
        }
        else
        {
            shareString = string.Format(shareStringEn, KillsManager.GetKillsOnMatch(), CarsManager.carMaster.playerRaceTime);
        }
    }

	/// <summary>
	/// When used, dims child sprites to half alpha and hides child labels; otherwise restores full
	/// alpha and shows the labels.
	/// </summary>
	private void _ToggleButton () {
		if (usedOnce) {
			foreach (UISprite s in GetComponentsInChildren<UISprite> ()) {
				s.alpha = 0.5f;
			}
			foreach (UILabel l in GetComponentsInChildren<UILabel> ()) {
				l.enabled = false;
			}
		}
		else {
			foreach (UISprite s in GetComponentsInChildren<UISprite> ()) {
				s.alpha = 1f;
			}
			foreach (UILabel l in GetComponentsInChildren<UILabel> ()) {
				l.enabled = true;
			}
		}
	}

	/// <summary>
	/// Unsubscribing here stops disabled buttons from reacting to share results.
	/// </summary>
	private void OnDisable () {
		ShareSheets.facebookComposerCompletedEvent -= HandlefacebookComposerCompletedEvent;
		ShareSheets.tweetSheetCompletedEvent -= HandletweetSheetCompletedEvent;
	}

	private void OnClick () {
		if (!usedOnce) {
			_HandleShopItem();
		}
	}

	private void _HandleShopItem () {
		switch (itemType) {
		    case GameOverPrizes.FBShare: {
			        ShadeBlockAll.Instance.ActivateShade();
			        SocialManager.Share_Facebook(shareString);
			        break;
		        }
		    case GameOverPrizes.Tweet: {
			        ShadeBlockAll.Instance.ActivateShade();
			        SocialManager.Share_Twitter(shareString);
			        break;
		        }
		    case GameOverPrizes.VideoAd: {
			        ShadeBlockAll.Instance.ActivateShade();
			        _ShowAd();
			        break;
		        }
		}
	}

    private void _ShowAd()
    {
        // _HandleShowAdResult is passed as the callback for the ad result.
        AdsManager.Instance.AttemptShowRewardedVideo(_HandleShowAdResult);
    }

    private void _HandleShowAdResult()
    {
        ShadeBlockAll.Instance.DisableShade();
        if (itemType == GameOverPrizes.VideoAd)
        {
            // The video reward does not check usedOnce, so it pays each time this callback runs.
            CoinManager.GainCoin(Constants.GameOverCoin);
        }
    }

    void HandlefacebookComposerCompletedEvent (bool result)
    {
        ShadeBlockAll.Instance.DisableShade();
        if(result){
            if(itemType == GameOverPrizes.FBShare){
                usedOnce = true;
                _ToggleButton();
                CoinManager.GainCoin(Constants.GameOverCoin);
            }
        }else{
            // A cancelled or failed share only lifts the shade and leaves the button usable.
            _HandleFBFailed();
        }
    }

    void _HandleFBFailed ()
    {
        ShadeBlockAll.Instance.DisableShade();
    }


    void HandletweetSheetCompletedEvent (bool result)
    {
        ShadeBlockAll.Instance.DisableShade();
        if(result){
            if(itemType == GameOverPrizes.Tweet){
                usedOnce = true;
                _ToggleButton();
                CoinManager.GainCoin(Constants.GameOverCoin);
            }
        }else{
            _HandleFBFailed();
        }
    }
}
