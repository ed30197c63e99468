/*
 * Drives the main-menu flow by showing one panel at a time: login, name entry, car selection,
 * waiting for start, language selection and info. Awake opens on login, or goes straight to car
 * selection and clears the flag when the static moveToCarSelect was set before the scene loaded.
 * It listens for game state changes, hiding menus and background when the countdown starts and
 * hiding the in-game GUI when the race finishes. Popups and the blocking shade appear on top of
 * the current panel.
 */
using UnityEngine;

public class MenuManager : Singleton<MenuManager> {
	/// <summary>
	/// Kept static so its value survives the scene reload triggered by ButtonRestart, which sets
	/// it.
	/// </summary>
	public static bool moveToCarSelect = false;

	[SerializeField]
	private GameObject InGameGUI;

	[SerializeField]
	private GameObject menuBG;

	[SerializeField]
	private GameObject menu_0_Login, menu_1_EnterName, menu_2_SelectCar, menu_3_WaitStart,menu_8_LangSelection, menu_9_Info;

	[SerializeField]
	private GameObject blockShade;

	[SerializeField]
	private GameObject shopPopUp;

	[SerializeField]
	private GameObject practicePopup;

	private void Awake () {
		if (moveToCarSelect) {
			moveToCarSelect = false;
			// This also saves the player name again and sets the event state to NotStarted.
			NameEnterSucceed ();
			menuBG.SetActive (true);
		} else {
			_PrepMenu ();
		}
	}

	private void OnEnable () {
		EventManager.StateChangeEvent += HandleStateChangeEvent;
	}

	private void OnDisable () {
		EventManager.StateChangeEvent -= HandleStateChangeEvent;
	}
	
	private void HandleStateChangeEvent (EventManager.States newState){
		if (newState == EventManager.States.Countingdown) {
			_DisableAll();
			_DisableBG();
		}
		if (newState == EventManager.States.Finished) {
			InGameGUI.SetActive(false);
		}
	}

	private void _PrepMenu () {
		_EnableBG ();

		_DisableAll ();
		menu_0_Login.SetActive (true);
	}

	/// <summary>
	/// Hides all six panels so that the caller can show exactly one.
	/// </summary>
	private void _DisableAll () {
		menu_0_Login.SetActive (false);
		menu_1_EnterName.SetActive (false);
		menu_2_SelectCar.SetActive (false);
		menu_3_WaitStart.SetActive (false);
		menu_8_LangSelection.SetActive (false);
		menu_9_Info.SetActive (false);
	}

	/// <summary>
	/// The menu background and the in-game GUI always switch as a pair, one on and the other off.
	/// </summary>
	private void _EnableBG () {
		menuBG.SetActive (true);
		InGameGUI.SetActive (false);
	}

	private void _DisableBG () {
		menuBG.SetActive (false);
		InGameGUI.SetActive (true);
	}

	public void LoginSucceed () {
		SoundManager.Instance.PlayRaceButtonSkidSound ();
		_DisableAll ();
		menu_1_EnterName.SetActive (true);
	}

	public void ReturnToLogin () {
		SoundManager.Instance.PlaySFX_MenuButton ();
		_DisableAll ();
		menu_0_Login.SetActive (true);
	}

	public void NameEnterSucceed () {
		// Stores CarSelectManager.playerName through CryptoPlayerPrefs under the PlayerName key.
		CryptoPlayerPrefs.SetString(Constants.PPStrings.PlayerName, CarSelectManager.playerName);

		SoundManager.Instance.PlayRaceButtonSkidSound ();
		_DisableAll ();
		menu_2_SelectCar.SetActive (true);
		CarSelectManager.CarSelectOpened();
		EventManager.state = EventManager.States.NotStarted;
	}

	public void ReturnToNameEnter () {
		SoundManager.Instance.PlaySFX_MenuButton ();
		_DisableAll ();
		menu_1_EnterName.SetActive (true);
	}

	public void CarSelectSucceed () {
        // The race starts only on a ready connection. Otherwise it starts connecting and logs a
        // warning, and the player must press again.
        if (PhotonNetwork.connectedAndReady)
        {
            SoundManager.Instance.PlayRaceButtonSkidSound();
            _DisableAll();
            menu_3_WaitStart.SetActive(true);
            RaceManager.Instance.StartRace();
        }
        else
        {
            // The game version is "2." plus the loaded scene index, so scene 1 gives "2.1".
            PhotonNetwork.ConnectUsingSettings(2 + "." + Application.loadedLevel);
            Debug.LogWarning("Player trying to start race. Photon is not ready for it yet");
        }
	}

	public void ShowLangSelectionScreen () {
		SoundManager.Instance.PlaySFX_MenuButton();
		_DisableAll();
		menu_8_LangSelection.SetActive(true);
	}

	public void ShowInfoScreen () {
		SoundManager.Instance.PlaySFX_MenuButton();
		_DisableAll();
		menu_9_Info.SetActive(true);
	}

	public void ShowShopPopup () {
		SoundManager.Instance.PlaySFX_MenuButton();
		shopPopUp.SetActive(true);
	}

	public void ShowPracticePopup () {
		SoundManager.Instance.PlaySFX_MenuButton();
		practicePopup.SetActive(true);
		ToggleShade(true);
	}

	public void DisableShowPracticePopup () {
		SoundManager.Instance.PlaySFX_MenuButton();
		ToggleShade(false);
		practicePopup.SetActive(false);
	}

	public void DisablePracticePopup_ReturnToMenu () {
		SoundManager.Instance.PlaySFX_MenuButton();
		ToggleShade(false);
		practicePopup.SetActive(false);
		menu_3_WaitStart.SetActive(false);
		// Returns to car selection first, then leaves the network room.
		NameEnterSucceed();
		PhotonNetwork.LeaveRoom();
	}

	/// <summary>
	/// A static helper that reaches the shade through the singleton Instance, so a MenuManager must
	/// exist in the scene.
	/// </summary>
	public static void ToggleShade (bool isActive) {
		Instance.blockShade.SetActive(isActive);
	}
}
