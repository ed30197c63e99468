using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BatchManager : MonoBehaviour
{
	public static BatchManager Instance;

	public GameObject BatchMessageGO;
	public UILabel BatchMessageLabel;

	// Use this for initialization
	void Start ()
	{
		Instance = this;
	}

	public IEnumerator GetBatchMessage()
	{
		// Polls up to 200 times every 0.5 s, so it gives up after about 100 seconds.
		int tryAmount = 200;
		float tryInterval = 0.5F;
		string batchMessage = string.Empty;
		while (tryAmount > 0)
		{
			batchMessage = ParseManager.GetBatchMessage();
			if (batchMessage != string.Empty)
			{
				break;
			}
			tryAmount--;
			yield return new WaitForSeconds(tryInterval);
		}

		// A message already on screen is not replaced.
		if (!BatchMessageGO.gameObject.activeInHierarchy)
		{
			if (batchMessage != string.Empty)
			{
				BatchMessageGO.SetActive(true);
				BatchMessageLabel.text = batchMessage;
			}
		}
	}
}
