using UnityEngine;

/// <summary>
/// Connects the game on start and starts the server message poll.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	[SerializeField]
	public Font thaiFont;

	/// <summary>
	/// Tint cycle for rival cars of the local car's model; Car.Start steps it 2, 1, 0 and wraps to 3.
	/// </summary>
	public static int colorIndex = 3;

	void Awake()
	{
		// Statics outlive the scene, so each load starts the cycle over.
		colorIndex = 3;
	}

	void Start()
	{
		if (InternetChecker.internetAvailable)
		{
			if (!PhotonNetwork.connectedAndReady)
				PhotonNetwork.ConnectUsingSettings(2 + "." + Application.loadedLevel);
		}
		else
		{
			// Practice joins a room with no internet, which works only offline.
			PhotonNetwork.offlineMode = true;
		}

		// BatchManager sets its Instance in its own Start, which may not have run yet.
		BatchManager batch = FindObjectOfType<BatchManager>();
		if (batch != null)
			StartCoroutine(batch.GetBatchMessage());
	}
}
