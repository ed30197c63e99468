/*
 * A shop button whose itemType sets its action: the four in-app items start a purchase, FBShare
 * and Tweet open a share sheet, and VideoAd plays a rewarded video for coins. On enable it
 * subscribes to share completion, reads from prefs whether the item was already used, fills the
 * amount and price labels, and greys out the video item when no video is available. A share pays
 * only if the stored used flag is not set, and success sets that flag. Used items are tinted
 * Translucent40 and have their collider turned off.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
	public UILabel priceLabel;
	public UILabel amountLabel;

	public enum ShopItems {
		/// <summary>
		/// Indices InApp1 to InApp4 are 0 to 3, VideoAd is 4, FBShare 15 and Tweet 16.
		/// </summary>
		InApp1, InApp2, InApp3, InApp4, VideoAd,
		Car8, Car12, Car16, Car18, Car19, Car25, Car32, Car40, Car46, Car47,
		FBShare, Tweet
	}
	public ShopItems itemType;
	private bool shopItemUsed;
	private string ppString = string.Empty;

	private void Awake () {
		// The key combines the prefix with the enum index, so Tweet uses ShopItemUsed plus 16. It
		// is built once, so a later change to itemType keeps the old key.
		ppString = Constants.PPStrings.ShopItemUsed + (int)itemType;
	}

	private void OnEnable () {
		ShareSheets.facebookComposerCompletedEvent += HandlefacebookComposerCompletedEvent;
		ShareSheets.tweetSheetCompletedEvent += HandletweetSheetCompletedEvent;
		_ControlUsedBefore();
		_SetAmountLabels();
		_SetPriceLabels ();
		// This check runs after _ControlUsedBefore and, for VideoAd only, overrides the collider
		// and colors by video availability.
		if (itemType == ShopItems.VideoAd) {
			if (!AdsManager.Instance.CheckVideoAvailable()) {
				GetComponent<Collider2D>().enabled = false;
				foreach (UISprite s in GetComponentsInChildren<UISprite> ()) {
					s.color = Constants.Colors.Translucent40;
				}
			}
			else {
				GetComponent<Collider2D>().enabled = true;
				foreach (UISprite s in GetComponentsInChildren<UISprite> ()) {
					s.color = Color.white;
				}
			}
		}
	}

	private void OnDisable () {
		ShareSheets.facebookComposerCompletedEvent -= HandlefacebookComposerCompletedEvent;
		ShareSheets.tweetSheetCompletedEvent -= HandletweetSheetCompletedEvent;
	}

	private void _ControlUsedBefore () {
		// The current field value acts as the default, so a missing key keeps whatever this
		// instance already holds.
		shopItemUsed = CryptoPlayerPrefsX.GetBool(ppString, shopItemUsed);
		if (shopItemUsed) {
			GetComponent<Collider2D>().enabled = false;
		    foreach (UISprite s in GetComponentsInChildren<UISprite> ()) {
			    s.color = Constants.Colors.Translucent40;
		    }
		}
		else {
			GetComponent<Collider2D>().enabled = true;
		}
	}

	private void OnClick () {
        // Turns on the BatchManager message object with fixed text before acting.
        BatchManager.Instance.BatchMessageGO.SetActive(true);
        BatchManager.Instance.BatchMessageLabel.text = "Shop Item Clicked";
		_HandleShopItem();
	}

	private void _HandleShopItem () {
		switch (itemType) {
		    case ShopItems.InApp1:
		    case ShopItems.InApp2:
		    case ShopItems.InApp3:
		    case ShopItems.InApp4: {
			        ShadeBlockAll.Instance.ActivateShade();
			        // The enum index 0 to 3 is used directly as the in-app product index.
			        InAppManager.BuyInApp((int)itemType);
			        break;
		        }
		    case ShopItems.FBShare: {
			        ShadeBlockAll.Instance.ActivateShade();
                    if (Application.systemLanguage == SystemLanguage.Turkish)
                    {
						SocialManager.Share_Facebook(ParseManager.String_FBShare_TR);
                    }
                    else
                    {
                        SocialManager.Share_Facebook(ParseManager.String_FBShare);
                    }
			        break;
		        }
		    case ShopItems.Tweet: {
			        ShadeBlockAll.Instance.ActivateShade();
                    if (Application.systemLanguage == SystemLanguage.Turkish)
                    {
						SocialManager.Share_Twitter(ParseManager.String_FBShare_TR);
                    }
                    else
                    {
                        SocialManager.Share_Twitter(ParseManager.String_FBShare);
                    }
			        break;
		        }
		    case ShopItems.VideoAd: {
			        ShadeBlockAll.Instance.ActivateShade();
			        ShowVideoAd();
			        break;
		        }
		}
	}

	private void ShowVideoAd () {
		AdsManager.Instance.AttemptShowRewardedVideo(_HandleShowAdResult);
	}

    private void _HandleShowAdResult()
    {
        // The shade is lifted whatever the result, and coins are added on every call with no used
        // check.
        ShadeBlockAll.Instance.DisableShade();
        if (itemType == ShopItems.VideoAd)
        {
            CoinManager.GainCoin(Constants.ShopCoins[(int)ShopItems.VideoAd]);
        }
    }

    void HandlefacebookComposerCompletedEvent (bool result)
    {
        // Reads the stored flag again first, so shopItemUsed reflects any earlier share before the
        // decision to pay.
        _ControlUsedBefore();
        ShadeBlockAll.Instance.DisableShade();
        if(result){
            // Every subscribed ShopItem receives the event, so only the FBShare item acts on it.
            if(itemType == ShopItems.FBShare){
                if(!shopItemUsed){
                    CoinManager.GainCoin(Constants.ShopCoins[(int)ShopItems.FBShare]);
                }
                // Marks the item used even if it already was; the dimmed look appears at the next
                // _ControlUsedBefore call.
                CryptoPlayerPrefsX.SetBool(ppString, true);
            }
        }else{
            _HandleFBFailed();
        }
    }

    void _HandleFBFailed ()
    {
        ShadeBlockAll.Instance.DisableShade();
    }


    void HandletweetSheetCompletedEvent (bool result)
    {
        _ControlUsedBefore();
        ShadeBlockAll.Instance.DisableShade();
        if(result){
            // As with Facebook, only the Tweet item pays, and only once across sessions.
            if(itemType == ShopItems.Tweet){
                if(!shopItemUsed){
                    CoinManager.GainCoin(Constants.ShopCoins[(int)ShopItems.Tweet]);
                }
                CryptoPlayerPrefsX.SetBool(ppString, true);
            }
        }else{
            _HandleFBFailed();
        }
    }

	private void _SetAmountLabels () {
		if (shopItemUsed) {
			amountLabel.text = string.Empty;
		} else {
			// Coin amounts are looked up by itemType, so Constants.ShopCoins needs an entry at
			// each index used here.
			amountLabel.text = Constants.ShopCoins[(int)itemType].ToString();
		}
	}

	private void _SetPriceLabels () {
		// Ends the retry loop once the object is no longer active.
		if (!gameObject.activeInHierarchy) { return; }
		if (itemType == ShopItems.InApp1 || itemType == ShopItems.InApp2 || itemType == ShopItems.InApp3 || itemType == ShopItems.InApp4) {
			string priceString = InAppManager.GetInAppPriceString((int)itemType);
			// When no price string is available yet, it tries again every 0.5 seconds through
			// Invoke.
			if (priceString == null) {
				Invoke ("_SetPriceLabels", 0.5f);
			}
			else {
				priceLabel.text = priceString;
			}
		}
    }

}
