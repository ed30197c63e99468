/*
 * On click, goes back to car selection and leaves the current network room.
 */
using UnityEngine;

public class Button_WaitStartReturn : Singleton<Button_WaitStartReturn> {

	private void OnClick () {
		MenuManager.Instance.NameEnterSucceed();
		PhotonNetwork.LeaveRoom();
	}
}
