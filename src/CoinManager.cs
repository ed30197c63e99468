using UnityEngine;

/// <summary>
/// The player's saved coins.
/// </summary>
public class CoinManager : MonoBehaviour
{
	public static int coinTotal;

	public delegate void CoinChange();
	public static event CoinChange CoinChangeEvent;

	void Awake()
	{
		coinTotal = CryptoPlayerPrefs.GetInt(Constants.PPStrings.CoinTotal, 0);
	}

	public static void GainCoin(int amount)
	{
		_SetCoinTotal(coinTotal + amount);
	}

	/// <summary>
	/// Spends nothing and returns false when the coins are too few.
	/// </summary>
	public static bool SpendCoin(int amount)
	{
		if (coinTotal < amount) return false;
		_SetCoinTotal(coinTotal - amount);
		return true;
	}

	static void _SetCoinTotal(int total)
	{
		coinTotal = total;
		CryptoPlayerPrefs.SetInt(Constants.PPStrings.CoinTotal, coinTotal);
		SoundManager.Instance.PlaySFX_CoinBuy();
		if (CoinChangeEvent != null)
			CoinChangeEvent();
	}
}
