/// <summary>
/// Maps in-app shop items to the store's product ids: the coin packs InApp1 to InApp4 are
/// "coin_pack_1" to "coin_pack_4", and the in-app car CarN (car index N - 1) is "car_N".
/// </summary>
public class InAppManager : Singleton<InAppManager>
{
	/// <summary>
	/// The ShopItems value of the car's item, or -1 for a car sold for coins.
	/// </summary>
	public int PurchasableCarEnumId(int carIndex)
	{
		if (Constants.CarPrices.Car[carIndex] != -1) return -1;
		return (int)System.Enum.Parse(typeof(ShopItem.ShopItems), "Car" + (carIndex + 1));
	}

	/// <summary>
	/// Grants the item only when the store answers paid; the shade comes down either way.
	/// </summary>
	public static void BuyInApp(int item)
	{
		Store.Purchase(_ProductId(item), paid =>
		{
			if (paid)
			{
				if (_IsCoinPack(item))
					CoinManager.GainCoin(Constants.ShopCoins[item]);
				else
					CarSelectManager.BoughtCar(int.Parse(_ProductId(item).Substring(4)) - 1);
			}
			ShadeBlockAll.Instance.DisableShade();
		});
	}

	/// <summary>
	/// Null while the store lists no price.
	/// </summary>
	public static string GetInAppPriceString(int item)
	{
		return Store.GetPriceString(_ProductId(item));
	}

	static bool _IsCoinPack(int item)
	{
		return item <= (int)ShopItem.ShopItems.InApp4;
	}

	static string _ProductId(int item)
	{
		string name = ((ShopItem.ShopItems)item).ToString();
		return _IsCoinPack(item) ? "coin_pack_" + name.Substring(5) : "car_" + name.Substring(3);
	}
}
