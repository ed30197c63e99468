/*
 * Runs the networked race lifecycle over Photon. StartRace or StartGamePractice arm static join
 * flags and join a random room, creating one when none is open. On joining, the local car is
 * spawned, and its name, car choice, special flag and finish stamp are published as player custom
 * properties keyed by the car's view ID. The master client also writes the room's race start time,
 * and the countdown is shortened as more players join. When the event manager enters Countingdown,
 * the master tops the grid up with AI cars and every car is moved to its start point. On Playing
 * the start time is recorded, and ControlLapMax handles a local car completing the last lap.
 */
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;

public class RaceManager : Photon.MonoBehaviour
{
    //Variables
    public static bool readyToJoin = false;
    public static bool alreadyConnected = false;

    //Race Countdown Time Setup
    // 1 Player,    2 Player,   3 Player,   4 Player
    public static float[] COUNTDOWN_TIME = new float[] { 20f, 15f, 10f, 5f };
    public static float raceStartCountdown = 20f;
    public static float raceStartTime = 0f;

    //Singleton
    public static RaceManager Instance;

    //Regular Methods
    private void Awake()
    {
        //Control Singleton
        Instance = this;

        // Static fields outlive a scene load, so Awake resets them each time this manager is
        // loaded.
        raceStartTime = 0;
        raceStartCountdown = 20;

        readyToJoin = false;
        alreadyConnected = false;
    }

    private void OnEnable()
    {
        EventManager.StateChangeEvent += HandleStateChangeEvent;
    }

    private void OnDisable()
    {
        EventManager.StateChangeEvent -= HandleStateChangeEvent;
    }

    private void HandleStateChangeEvent(EventManager.States newState)
    {
        if (newState == EventManager.States.Playing)
        {
            AchievementManager.CompleteAchievement(AchievementManager.Achievements.StartPlaying);
            // This is Photon server time, shared by all clients, so it can be compared with the
            // finish times stamped in ControlLapMax.
            raceStartTime = (float) PhotonNetwork.time;
        }

        else if (newState == EventManager.States.Countingdown)
        {
            StartCoroutine(_FillAndPlaceGrid());
        }
    }

    // Cars join CarsManager in their Start, a frame after they are spawned, and a practice race
    // counts down in the frame its player's car is spawned: so each step waits a frame.
    IEnumerator _FillAndPlaceGrid()
    {
        yield return null;

        // The master alone fills the grid up to four cars with AI before cars are placed on start points.
        if (PhotonNetwork.isMasterClient && PhotonNetwork.room.playerCount < 4)
        {
            ControlAICarNeeded();
        }

        yield return null;

        // Every client runs this and places all listed cars the same way. The index i picks both
        // the start point and the CarOrder value published for that car.
        for (int i = 0; i < CarsManager.cars.Count; i++)
        {
            Car car = CarsManager.GetCar(i);
            car.transform.position = RaceStartPoint.GetStartPoint(i).position;
            car.transform.rotation = RaceStartPoint.GetStartPoint(i).rotation;

            ExitGames.Client.Photon.Hashtable setCarNewPosition = new ExitGames.Client.Photon.Hashtable();
            // For example, a car with view ID 1001 in slot 2 publishes the key CarOrder + "_1001"
            // with the value 2.
            setCarNewPosition.Add(Constants.CustomProperties.CarOrder + "_" + car.photonView.viewID, i);

            PhotonNetwork.player.SetCustomProperties(setCarNewPosition);
        }
    }

   public void AddAIPlayer()
   {
        if (CarsManager.cars.Count >= 4)
            return;

        // The AI car is spawned at the origin; _FillAndPlaceGrid moves it to a start point
        // afterwards.
        GameObject carObject = PhotonNetwork.Instantiate(Constants.Prefabs.CarAI,
                                                         Vector3.zero, //Collect Start Position 
                                                         Quaternion.identity, //Collect Start Rotation
                                                         0);
        Car carScript = carObject.GetComponent<Car>();
        carScript.selectedCar = Random.Range(0, carScript.cars.Length);
        // About one AI car in ten gets the special variant.
        carScript.carSpecialActive = Random.value < 0.1f;

        carObject.AddComponent<CarAI>();
        carObject.AddComponent<BonusPickupController>();
        carObject.AddComponent<CheckPointController>();

        ExitGames.Client.Photon.Hashtable values = new ExitGames.Client.Photon.Hashtable();
        // AI cars have no player of their own, so their data is stored on the local player's
        // properties under their view ID, with the same keys a human car uses.
        values.Add(Constants.CustomProperties.CarName + "_" + carScript.photonView.viewID, Utility.BotNames.GetRandomBotName());
        values.Add(Constants.CustomProperties.CarSelect + "_" + carScript.photonView.viewID, carScript.selectedCar);
        values.Add(Constants.CustomProperties.CarSpecial + "_" + carScript.photonView.viewID, carScript.carSpecialActive);
        // A finish time of 0 marks the car as not finished. ControlLapMax overwrites it with the
        // real finish time.
        values.Add(Constants.CustomProperties.RaceFinished + "_" + carScript.photonView.viewID, 0f);

        PhotonNetwork.player.SetCustomProperties(values);
   }

    public void StartRace()
    {
        Debug.Log("<color=green> Race Manager Start Race</color>");
        AdsManager.Instance.RequestGameOverInterstitial();

        PhotonNetwork.player.name = CarSelectManager.GetPlayerName();

        if (InternetChecker.internetAvailable)
        {
            // The join is armed here but only attempted at once when Photon is connected and
            // ready; otherwise the flags stay armed.
            readyToJoin = true;
            alreadyConnected = false;

            if(PhotonNetwork.connectedAndReady)
                _JoinRandomRoom();
        }
        else
        {
            // Without internet the player is offered practice instead, and StartGamePractice
            // continues from that popup.
            MenuManager.Instance.ShowPracticePopup();
            MenuManager.ToggleShade(true);
        }
    }

    public void StartGamePractice()
    {
        Debug.Log("StartGamePractice");

        MenuManager.ToggleShade(false);
        MenuManager.Instance.DisableShowPracticePopup();

        readyToJoin = true;
        alreadyConnected = false;

        _JoinRandomRoom();
    }

    void OnDisconnectedFromPhoton()
    {
        Debug.Log("Disconnected From Photon");
        Application.LoadLevelAsync(0);
    }

    void OnConnectedToMaster()
    {
        Debug.Log("<color=red>OnConnectedToMaster Ready To Join: " + readyToJoin + "</color>");

        // If a master connection arrives while already marked connected, the current room is left
        // and the flags are re-armed. Trace: alreadyConnected true leads to LeaveRoom, readyToJoin
        // true and alreadyConnected false; the guard below then passes unless a countdown or race
        // is running, and alreadyConnected becomes true again.
        if (alreadyConnected)
        {
            PhotonNetwork.LeaveRoom();

            readyToJoin = true;
            alreadyConnected = false;
        }

        if (!readyToJoin || alreadyConnected || EventManager.state == EventManager.States.Countingdown || EventManager.state == EventManager.States.Playing)
        {
            return;
        }

        alreadyConnected = true;
    }

    private void _JoinRandomRoom()
    {
        // This guard allows one join per arming, and never during a countdown or a race.
        if (!readyToJoin || alreadyConnected || EventManager.state == EventManager.States.Countingdown || EventManager.state == EventManager.States.Playing) 
            return;

        alreadyConnected = true;

        // If a room is already joined, only the flag is set.
        if(PhotonNetwork.room == null)
        {
            PhotonNetwork.JoinRandomRoom();
        }
    }

    void OnPhotonRandomJoinFailed()
    {
        // No open room: this player creates one for the others to join.
        PhotonNetwork.CreateRoom(null);
    }

    void OnJoinedRoom()
    {
        int carPos = 0;

        // The car is spawned at slot 0; _FillAndPlaceGrid gives it its real slot when the
        // countdown starts.
        GameObject carObject = PhotonNetwork.Instantiate(Constants.Prefabs.Car,
                                                         RaceStartPoint.GetStartPoint(carPos).position,
                                                         RaceStartPoint.GetStartPoint(carPos).rotation,
                                                         0);
        Car carScript = carObject.GetComponent<Car>();

        ExitGames.Client.Photon.Hashtable values = new ExitGames.Client.Photon.Hashtable();
        values.Add(Constants.CustomProperties.CarName + "_" + carScript.photonView.viewID, carScript.photonView.owner.NickName);
        values.Add(Constants.CustomProperties.CarSelect + "_" + carScript.photonView.viewID, CarSelectManager.GetSelectedCar());
        values.Add(Constants.CustomProperties.CarSpecial + "_" + carScript.photonView.viewID, CarSelectManager.GetCarSpecialActive());
        values.Add(Constants.CustomProperties.RaceFinished + "_" + carScript.photonView.viewID, 0f);
        PhotonNetwork.player.SetCustomProperties(values);

        if (carObject != null)
        {
            //Control Number Player In The Race
            if (CarsManager.cars.Count > 4)
            {
                foreach (Car car in CarsManager.GetCars())
                {
                    if (car.carAI)
                    {
                        CarsManager.RemoveCar(car, car.photonView);
                        break;
                    }
                }
            }

            carObject.AddComponent<CarPlayer>();
            carObject.AddComponent<BonusPickupController>();
            carObject.AddComponent<CheckPointController>();

            if (PhotonNetwork.isMasterClient) //Master Of This Room(The First Player That Join In Room) Is Responsible of Countdown
            {
                ExitGames.Client.Photon.Hashtable countdownTime = new ExitGames.Client.Photon.Hashtable();
                // The start time is server time now plus the one-player countdown of 20 seconds.
                countdownTime.Add(Constants.CustomProperties.RoomRaceStartTime, (float)PhotonNetwork.time + COUNTDOWN_TIME[0]);

                PhotonNetwork.room.SetCustomProperties(countdownTime);
            }

            // Every client, master or not, works out its remaining countdown from the room's start
            // time. For example, a start time of 520.0 with a server time of 512.5 gives 7.5
            // seconds.
            raceStartCountdown = (float)PhotonNetwork.room.customProperties[Constants.CustomProperties.RoomRaceStartTime] - (float)PhotonNetwork.time;
            _ControlPlayerCount();
        }
    }

    private void ControlAICarNeeded()
    {
        // The bound 4 - CarsManager.cars.Count is evaluated before each pass. AddAIPlayer itself
        // returns without spawning once four cars are listed.
        for (int i = 0; i < 4 - CarsManager.cars.Count; i++)
        {
            AddAIPlayer();
        }
    }

    void OnPhotonPlayerConnected()
    {
        _ControlPlayerCount();
    }

    private static void _ControlPlayerCount()
    {
        if (!PhotonNetwork.inRoom)
            return;

        // The cap only ever lowers the countdown. For example, 18 seconds left with 3 players
        // becomes 10, while 4 seconds left with 2 players stays 4.
        if (raceStartCountdown >= COUNTDOWN_TIME[PhotonNetwork.room.playerCount - 1]) //-1 For Array Index
        {
            raceStartCountdown = COUNTDOWN_TIME[PhotonNetwork.room.playerCount - 1];
        }

        // Offline with no internet, the countdown is zeroed and the race starts at once.
        if (PhotonNetwork.offlineMode && !InternetChecker.internetAvailable) //if internet is not connected
        {
            raceStartCountdown = 0;
            ControlRaceStart();
        }
    }

    public static void ControlRaceStart()
    {
        // The race starts at most once: nothing happens while counting down or playing, or while
        // time is still left.
        if (EventManager.state == EventManager.States.Playing || EventManager.state == EventManager.States.Countingdown)
            return;

        if (raceStartCountdown > 0) //Count Down Still Running
            return;

        EventManager.StartGameCountdown();
    }

    //--LapMax Control
    public void ControlLapMax(Car car)
    {
        //if Player Who Are Me in This Computer Finished the Race
        if(car.playerLap == ParseManager.Race_LapMax && car.photonView.isMine)
        {
            // Only the client that owns the car reacts, when its lap equals
            // ParseManager.Race_LapMax. The stamp is Photon server time, so it compares across
            // clients.
            car.playerFinishTime = (float)PhotonNetwork.time;

            // A human finish ends the race for this client by entering Finished. An AI finish is
            // recorded and reported to the finish managers as not local, and the race goes on.
            if(!car.carAI)
            {
                ExitGames.Client.Photon.Hashtable raceFinishedStamp = new ExitGames.Client.Photon.Hashtable();
                raceFinishedStamp.Add(Constants.CustomProperties.RaceFinished + "_" + car.photonView.viewID, car.playerFinishTime);

                PhotonNetwork.player.SetCustomProperties(raceFinishedStamp);

                RaceFinishManager.Instance.PlayerFinishedRace();
                FinishGameCountdown.Instance.PlayerFinishedRace(true);
                EventManager.ChangeState(EventManager.States.Finished);
            }
            else
            {
                ExitGames.Client.Photon.Hashtable raceFinishedStamp = new ExitGames.Client.Photon.Hashtable();
                raceFinishedStamp.Add(Constants.CustomProperties.RaceFinished + "_" + car.photonView.viewID, car.playerFinishTime);

                PhotonNetwork.player.SetCustomProperties(raceFinishedStamp);

                RaceFinishManager.Instance.PlayerFinishedRace();
                FinishGameCountdown.Instance.PlayerFinishedRace(false);

                // The RPC is sent to every client, this one included.
                car.photonView.RPC(Constants.RPCs.PlayerFinishedRace, PhotonTargets.All, null);
            }

        }
    }
}
