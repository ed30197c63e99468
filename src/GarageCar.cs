/*
 * Drives one car tile in the garage: the tile's sibling position decides which car it stands for,
 * stored flags decide whether it shows as owned or priced, and clicks select or buy that car
 * through CarSelectManager. Callers refresh a tile with HandleCarUpdate, which re-reads ownership
 * from preferences before tinting, so the look follows the stored state. Ownership is kept per car
 * under the CarOwn key plus the car index, and the first car counts as owned when nothing is
 * stored.
 */
using UnityEngine;

public class GarageCar : MonoBehaviour
{
    //Variables
    private int carIndex;
    public bool carOwned;

    //Colors
    [SerializeField]
    private UISprite carRenderer;
    [SerializeField]
    private UnityEngine.UI.Image carImage;
    [SerializeField]
    private UISprite bgRenderer;

    //Prices
    [SerializeField]
    private GameObject priceLabelGO;
    [SerializeField]
    private UILabel priceLabel;

    //Sets
    [SerializeField]
    private Car carPrefabReference;

    //Regular Methods
    public void OnEnable()
    {
        // The sibling index is the car index. _ControlCarOwned reads it again, so a tile moved
        // after enabling still gets the right ownership.
        carIndex = transform.GetSiblingIndex();
        // Tile order must match the order of carPrefabReference.cars, or a tile shows the wrong
        // car.
        //Set Current Car Sprite
        carImage.sprite = carPrefabReference.cars[carIndex];
    }

    //This Method Can Be Invoked To Update For Particular Car
    public void HandleCarUpdate(int selectedCar, bool callFromStart)
    {
        //Control For Unlocking Feature
        if (carIndex == 0)
        {
            // Only the first tile can swap to the special sprite.
            _ControlSpecialCar();
        }

        // This call must come before _HandleCarOwned, because it refreshes the carIndex and
        // carOwned values that the tinting reads.
        _ControlCarOwned();
        _HandleCarOwned(selectedCar, callFromStart);
    }

    private void _ControlCarOwned()
    {
        carIndex = transform.GetSiblingIndex();
        // The default is true only for index 0, so the first car is owned on a fresh install.
        carOwned = CryptoPlayerPrefsX.GetBool(Constants.PPStrings.CarOwn + carIndex, carIndex == 0);
    }
    
    private void _HandleCarOwned(int selectedCar, bool callFromStart)
    {
        if (carOwned)
        {
            // Only the selected car gets a fully opaque background, and not when the call comes
            // from start. For example, with car 2 selected, tile 2 shows white on white and the
            // other owned tiles get the 40 background.
            if (carIndex == selectedCar && !callFromStart)
            {
                carRenderer.color = Color.white;
                bgRenderer.color = Color.white;
            }
            else
            {
                carRenderer.color = Color.white;
                bgRenderer.color = Constants.Colors.Translucent40;
            }

            if (priceLabelGO)
            {
                // An owned car needs no price, so the label object is destroyed. The check lets
                // later refreshes skip it once it is gone.
                Destroy(priceLabelGO);
            }
        }
        else
        {
            carRenderer.color = Constants.Colors.Translucent30;
            bgRenderer.color = Constants.Colors.Translucent30;

            // A value of -1 marks a car that is not sold for real money. Any other value
            // identifies the in-app product.
            int inAppCar = InAppManager.Instance.PurchasableCarEnumId(carIndex);

            if (inAppCar != -1)
            {
                priceLabel.text = InAppManager.GetInAppPriceString(inAppCar);

                // A store price is shown as text only, so the coin icon is hidden if the label has
                // one.
                Transform coinSprite = priceLabelGO.transform.Find("Sprite_Coin");

                if (coinSprite != null)
                    coinSprite.gameObject.SetActive(false);
            }
            else
            {
                // The coin price comes from the price table, indexed by car index.
                priceLabel.text = Constants.CarPrices.Car[carIndex].ToString();
            }
        }
    }

    //Control For When Clicked On
    public void ClickOn()
    {
        if (carOwned)
        {
            CarSelectManager.SelectCar(carIndex);
        }
        else
        {
            CarSelectManager.BuyCar(carIndex);
        }
    }

    //Control For When Double Clicked On
    public void DoubleClickOn()
    {
        // A double click also goes straight on to the race through CarSelectSucceed, but only
        // while Photon is connected and ready.
        if (PhotonNetwork.connectedAndReady)
        {
            if (carOwned)
            {
                CarSelectManager.SelectCar(carIndex);  
                MenuManager.Instance.CarSelectSucceed();
            }
            else
            {
                CarSelectManager.BuyCar(carIndex);
            }
        }
        else //Before Double Click To Car Photon Wasn't Fully Ready, Forcing Connection
        {
            // The game version passed is "2." plus the loaded scene index, for example "2.1" in
            // scene 1. Photon matches players only with others using the same version.
            PhotonNetwork.ConnectUsingSettings(2 + "." + Application.loadedLevel);
            Debug.LogWarning("Player trying to start race. Photon is not ready for it yet");
        }
    }

    //--Special Car Control
    private void _ControlSpecialCar()
    {
        // The carIndex check repeats the caller's, so on any other tile this method would set the
        // default first-car sprite.
        if (carIndex == 0 && KonamiCodeManager.KonamiCodeActive()) //Player 1
        {
            carRenderer.spriteName = Constants.Sprites.CarSpecial;
        }
        else
        {
            carRenderer.spriteName = Constants.Sprites.Car[0];
        }
    }
}
