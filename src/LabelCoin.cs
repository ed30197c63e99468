/*
 * Shows a coin count: either this match's coins, read once on enable, or the running total, which
 * Update moves toward CoinManager.coinTotal by 10 per frame.
 */
using UnityEngine;

public class LabelCoin : MonoBehaviour {

	private UILabel coinLabel;

	public bool isCoinOnMatchLabel;

	private int coinCurrent;

	private void Awake () {
		coinLabel = GetComponent<UILabel>();
	}

	private void OnEnable () {
		if (isCoinOnMatchLabel) {
			coinCurrent = PointManager.Instance.GetMatchCoin();
		}
		else{
			coinCurrent = CoinManager.coinTotal;
		}
		_UpdateLabel ();
		CoinManager.CoinChangeEvent += HandleCoinChangeEvent;
	}

	private void OnDisable () {
		CoinManager.CoinChangeEvent -= HandleCoinChangeEvent;
	}

	private void Update () {
		if (isCoinOnMatchLabel) { return; }
		if (coinCurrent == CoinManager.coinTotal) { return; }
			coinCurrent += 10;
			// Clamps any overshoot: going from 95 toward 100, the next step gives 105 and is set
			// to 100. A lower total is reached in one frame, because the step overshoots and is
			// clamped.
			if (coinCurrent > CoinManager.coinTotal) {
				coinCurrent = CoinManager.coinTotal;
			}
        _UpdateLabel();
        
	}

	private void _UpdateLabel () {
		coinLabel.text = coinCurrent.ToString();
	}

	private void HandleCoinChangeEvent () {
	}
}
