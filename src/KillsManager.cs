/*
 * Kill reports travel as RPCs to every client, the sender included, and each client adds a row for
 * the kill to its own kill list. Both report paths end in the same row-building step. That step
 * also counts a kill when the killer name equals the local player's name, both for this match and
 * in the saved lifetime total that the leaderboard reads. The static entry points go through
 * Instance, so they need this component's Awake to have run.
 */
using UnityEngine;

/// <summary>
/// Sends kills to every client, lists them, and counts the local player's.
/// </summary>
public class KillsManager : Photon.MonoBehaviour
{
	public static KillsManager Instance;

	[SerializeField]
	private UIGrid killListGrid;
	[SerializeField]
	private GameObject killListItemPrefab;

	static int killsOnMatch;

	void Awake()
	{
		Instance = this;
		// Statics outlive the scene, so kills are counted afresh each race.
		killsOnMatch = 0;
	}

	public static void KillReport(string killer, string killed, BonusPickupController.Pickups with)
	{
		Instance.photonView.RPC(Constants.RPCs.KillReport, PhotonTargets.All, killer, killed, with);
	}

	public static void KillReportAI(string killer, string killed, BonusPickupController.Pickups with)
	{
		Instance.photonView.RPC(Constants.RPCs.KillReportAI, PhotonTargets.All, killer, killed, with);
	}

	[PunRPC]
	void _KillReport(string killer, string killed, BonusPickupController.Pickups with)
	{
		_AddKill(killer, killed, with);
	}

	[PunRPC]
	void _KillReportAI(string killer, string killed, BonusPickupController.Pickups with)
	{
		_AddKill(killer, killed, with);
	}

	void _AddKill(string killer, string killed, BonusPickupController.Pickups with)
	{
		// Each client builds its own row, so every client lists every kill it receives.
		GameObject item = Instantiate(killListItemPrefab, Vector3.zero, Quaternion.identity);
		item.transform.SetParent(killListGrid.transform, false);
		item.GetComponent<KillListItem>().SetKillListItem(killer, killed, with);
		item.SetActive(true);
		killListGrid.enabled = true;

		// The local player's car is named after the player.
		if (!string.IsNullOrEmpty(killer) && killer == PhotonNetwork.player.name)
		{
			// The match count feeds PointManager, which gives 10 points for each kill.
			killsOnMatch++;
			// An unset total reads as 0, so the first kill saves 1, and a stored 41 becomes 42.
			CryptoPlayerPrefs.SetInt(Constants.PPStrings.TotalKill, CryptoPlayerPrefs.GetInt(Constants.PPStrings.TotalKill, 0) + 1);
		}
	}

	public static int GetKillsOnMatch()
	{
		return killsOnMatch;
	}

	public static void SendTotalKillToLeaderboard()
	{
		// This sends the lifetime total, not this match's count.
		SocialManager.Send_HighScoreKill(CryptoPlayerPrefs.GetInt(Constants.PPStrings.TotalKill, 0));
	}
}
