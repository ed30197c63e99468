using UnityEngine;
using System;
using System.Collections.Generic;

public class CarSelectManager : Singleton<CarSelectManager>
{
	static int charLimit = 10;

    /// <summary>
    /// Default name; GetPlayerName adds a random number to it so several default players stay
    /// apart.
    /// </summary>
    public static string playerName = "Gripati";

    static int selectedCar;
    static int buyingCar;
    static int carsOwned;

    [SerializeField]
    UIInput nameInput;
	[SerializeField]
	Transform garageCarContainer;
    GarageCar[] garageCarScripts;
	
    [SerializeField]
    GameObject carBuyPopup;

	public GameObject raceStartButton;

    void Start ()
    {
        _UpdateGarageCarScripts(true);

		_SetName();

        // Race start stays disabled until the car list has been refreshed after start.
        raceStartButton.GetComponent<Collider2D>().enabled = false;
        raceStartButton.GetComponent<UISprite>().alpha = 0.4f;
    }

	void _SetName()
	{
		playerName = CryptoPlayerPrefs.GetString(Constants.PPStrings.PlayerName, playerName);
		if (playerName.Length > charLimit)
		{
			// Cuts a saved name down to the 10-character limit.
			playerName = playerName.Remove(charLimit, playerName.Length - charLimit);
		}
		nameInput.characterLimit = charLimit;
		nameInput.defaultText = playerName;
		nameInput.value = playerName;
		nameInput.gameObject.GetComponent<UILabel>().text = playerName;
	}

	public void ChangeName(UILabel label)
	{
		playerName = label.text;
	}

    public static void BuyCar(int index)
    {
        MenuManager.ToggleShade(true);
        buyingCar = index;
        Instance.carBuyPopup.SetActive(true);
    }

	#region In-App Versions
    public void BuyCarYes()
    {
        MenuManager.ToggleShade(false);
        carBuyPopup.SetActive(false);

        // -1 means the car is bought with coins; any other value is an in-app product.
        int purchasableCarEnum = InAppManager.Instance.PurchasableCarEnumId(buyingCar);

        if (purchasableCarEnum == -1)
        {
            bool boughtSuccess = CoinManager.SpendCoin(Constants.CarPrices.Car[buyingCar]);

            if (boughtSuccess)
            {
                selectedCar = buyingCar;
				CryptoPlayerPrefsX.SetBool(Constants.PPStrings.CarOwn + buyingCar, true);
            }
            else
            {
                MenuManager.Instance.ShowShopPopup();
            }
        }
        else
        {
            InAppManager.BuyInApp(purchasableCarEnum);
        }

        // Reset whether or not the purchase succeeded; an in-app purchase reports back through
        // BoughtCar.
        buyingCar = 0;
        _UpdateGarageCarScripts();
    }

    public static void BoughtCar(int car)
    {
        selectedCar = car;
		CryptoPlayerPrefsX.SetBool(Constants.PPStrings.CarOwn + car, true);
        Instance._UpdateGarageCarScripts();
    }

    #endregion

    public void BuyCarNo()
    {
        MenuManager.ToggleShade(false);
        carBuyPopup.SetActive(false);

        buyingCar = 0;
    }

    #region Events

    public static void CarSelectOpened()
    {
        Instance._UpdateGarageCarScripts();
    }

    public static void SelectCar(int index)
    {
        selectedCar = index;
        Instance._UpdateGarageCarScripts();
    }
    #endregion

    void _UpdateGarageCarScripts(bool callFromStart = false)
    {
        //Update GarageCar References
        garageCarScripts = new GarageCar[garageCarContainer.GetChildCount()];
        for (int i = 0; i < garageCarScripts.Length; i++)
        {
            garageCarScripts[i] = garageCarContainer.GetChild(i).GetComponent<GarageCar>();
        }

        foreach (var garageCar in garageCarScripts)
        {
            // One failing garage entry is logged so the rest still update and get counted.
            try
            {
                garageCar.HandleCarUpdate(selectedCar, callFromStart);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + " " + e.StackTrace);
            }
        }

        carsOwned = 0;
        foreach (var item in garageCarScripts)
        {
            carsOwned = item.carOwned ? carsOwned + 1 : carsOwned;
        }

        // Two owned cars mean one was bought, assuming the starting car is owned; five unlock the
        // second achievement.
        if (carsOwned >= 2)
        {
            AchievementManager.CompleteAchievement(AchievementManager.Achievements.NewCar);

            if (carsOwned >= 5)
            {
                AchievementManager.CompleteAchievement(AchievementManager.Achievements.MoreCars);
            }
        }

        if (!callFromStart)
        {
            raceStartButton.GetComponent<Collider2D>().enabled = true;
            raceStartButton.GetComponent<UISprite>().alpha = 1f;
        }
    }

    #region Public Methods
    public static int GetSelectedCar()
    {
        return selectedCar;
    }

    public static bool GetCarSpecialActive()
    {
        // The special car applies only to car 0 with the code entered.
        return selectedCar == 0 && KonamiCodeManager.KonamiCodeActive();
    }

    public static string GetPlayerName()
    {
		// Range(0, 100) gives 0 to 99.
		return playerName == "Gripati" ? "Gripati" + UnityEngine.Random.Range(0, 100) : playerName;
    }
    #endregion
}
