/*
 * Sets up and draws one race car, both for its owner and for other clients. Start takes the name,
 * car index and special flag from local selection or from the owner's custom properties keyed by
 * view ID. It then sets the sprites, registers the car with CarsManager and tints cars that share
 * the master car's model. Update switches skid, shield and trail visuals from avgSkid,
 * shieldActive and nosActive. OnPhotonSerializeView carries those values, with lap and position,
 * to other clients. RPCs apply meteor hits, record a finished race and flash the sprite.
 */
using UnityEngine;
using System.Collections;

//*******************************
// Car.cs
// Defines the behaviour of a car in the scene
//*******************************
public class Car : Photon.MonoBehaviour  {

	#region //Unity parameters
	[SerializeField]
	GameObject rankUserPrefab;
	[SerializeField]
	public GameObject finishRankUserPrefab;

	[SerializeField]
	TextMesh playerName;

	[SerializeField]
	public Sprite[] cars;
	[SerializeField]
	Sprite[] carShadows;
	[SerializeField]
	Sprite[] carMiniMapIcons;

	[SerializeField]
	Sprite carSpecial;
	[SerializeField]
	Sprite carSpecialShadow;

	SpriteRenderer sRenderer;
	[SerializeField]
	SpriteRenderer shadowRenderer;

	[SerializeField]
	SpriteRenderer carMiniMapIconRenderer;

	[SerializeField]
	Transform carShadow;
	[SerializeField]
	CarSkid skidScript;
	[SerializeField]
	CarParticle particleScript;

	[SerializeField]
	GameObject shield;
	[SerializeField]
	GameObject trail;
	[SerializeField]
	GameObject trailSpecial;

	#endregion

	[HideInInspector]
	public int selectedCar;
	[HideInInspector]
	public bool carSpecialActive = false;
	public bool carAI = false;

	public GameObject draftModule;

	[HideInInspector]
	public string carAIName = "GriBot";
	[HideInInspector]
	public Color carColor = Color.white;

	[HideInInspector]
	public int lastCheckpoint = 0;
	[HideInInspector]
	public int lastHitCheckpoint = 0;
	[HideInInspector]
	public int playerLap = 0;
	[HideInInspector]
	public int playerRacePos = 0;

	[HideInInspector]
	public int playerFinishPos = 0;
	[HideInInspector]
	public float playerFinishTime = 0f;
	[HideInInspector]
	public float playerRaceTime = 0f;

	[HideInInspector]
	public RankUser rankUser;
	[HideInInspector]
	public FinishRankUser finishRankUser;

	public float avgSkid = 0;
	public bool shieldActive = false;
	public bool nosActive = false;

	// For car sprite flashing
	bool carSpriteFlashActive = false;
	float carSpriteFlashTimeLeft = 0; // In seconds
	float carSpriteFlashInterval = 0.35f;

	void Update(){
		// The shadow follows the car at a fixed offset of 0.05 right and 0.025 down.
		carShadow.position = transform.position+Vector3.right*0.05f+Vector3.down*0.025f;
		// Skid particles get the raw avgSkid, while skid marks start only above 0.1.
		particleScript.EmitParticle_Skid(avgSkid);

		//Skid
		if (avgSkid > 0.1f)
			skidScript.StartSkid();
		else skidScript.EndSkid();
		
		//Shield
		if (shieldActive && !shield.activeInHierarchy)
			shield.SetActive(true);
		else if (!shieldActive && shield.activeInHierarchy)
			shield.SetActive(false);
		
		//Nos
		if (carSpecialActive) {
			//special
			if (nosActive && !trailSpecial.activeInHierarchy)
				trailSpecial.SetActive(true);
			else if (!nosActive && trailSpecial.activeInHierarchy)
				trailSpecial.SetActive(false);
		}
		else if (selectedCar==8 || selectedCar==9 || selectedCar==10){
			//extra trail cars
			if (nosActive && !trailSpecial.activeInHierarchy)
				trailSpecial.SetActive(true);
			else if (!nosActive && trailSpecial.activeInHierarchy)
				trailSpecial.SetActive(false);
		} else {
			//normal car
			if (nosActive && !trail.activeInHierarchy)
				trail.SetActive(true);
			else if (!nosActive && trail.activeInHierarchy)
				trail.SetActive(false);
		}
	}
	
	void Start(){
		//CreateRankUser
		carAIName=string.Empty;
		sRenderer = GetComponent<SpriteRenderer>();
		// Each car gets its own rank entry under RankManager, and OnDisable destroys it.
		rankUser = Instantiate(rankUserPrefab, Vector3.zero, Quaternion.identity).GetComponent<RankUser>();
		rankUser.transform.parent = RankManager.Instance.transform;
		rankUser.transform.localScale = Vector3.one;
		rankUser.transform.localPosition = Vector3.zero;
		
		if (photonView.isMine) {
			if (carAI) {
				draftModule.SetActive(true);
				
				// Owned AI cars read name, model and special flag from the owner's custom
				// properties, each key suffixed with the view ID.
				carAIName = (string)photonView.owner.customProperties[Constants.CustomProperties.CarName+"_"+photonView.viewID];
				rankUser.nameLabel.text = carAIName;
				playerName.text = carAIName;
				selectedCar = (int)photonView.owner.customProperties[Constants.CustomProperties.CarSelect+"_"+photonView.viewID];
				carSpecialActive = (bool)photonView.owner.customProperties[Constants.CustomProperties.CarSpecial+"_"+photonView.viewID];
				rankUser.profilePic.spriteName = Constants.Sprites.RankPlayerOther;
				
				carMiniMapIconRenderer.sprite = carMiniMapIcons[1]; //other
				
				gameObject.AddComponent<PolygonCollider2D>();
			} else {
				draftModule.SetActive(true);
				rankUser.nameLabel.text = photonView.owner.name;
				playerName.text = photonView.owner.name;
				
				// The owned player car becomes the master car that BonusMeteorExplodeCall hits and
				// that colours are compared against.
				CarsManager.carMaster = this;
				CarsManager.carPhotonViewMaster = photonView;
				
				selectedCar = CarSelectManager.GetSelectedCar();
				carSpecialActive = CarSelectManager.GetCarSpecialActive();
                rankUser.profilePic.spriteName = Constants.Sprites.RankPlayerMe;
				
				carMiniMapIconRenderer.sprite = carMiniMapIcons[0]; //me
				
				gameObject.AddComponent<PolygonCollider2D>();
			}
		} else {
			// Cars owned elsewhere lose their Rigidbody2D and get no added collider, so local
			// physics does not move them.
			draftModule.SetActive(false);
			playerName.text = (string)photonView.owner.customProperties[Constants.CustomProperties.CarName+"_"+photonView.viewID];
			rankUser.nameLabel.text = playerName.text;

			Destroy(GetComponent<Rigidbody2D>());
			selectedCar = (int)photonView.owner.customProperties[Constants.CustomProperties.CarSelect+"_"+photonView.viewID];
			carSpecialActive = (bool)photonView.owner.customProperties[Constants.CustomProperties.CarSpecial+"_"+photonView.viewID];
			rankUser.profilePic.spriteName = Constants.Sprites.RankPlayerOther;
			
			carMiniMapIconRenderer.sprite = carMiniMapIcons[1]; //other
		}

		//CarSelection
		if (carSpecialActive){
			sRenderer.sprite = carSpecial;
			shadowRenderer.sprite = carSpecialShadow;
		}
		else {
			// selectedCar indexes both sprite arrays, so each array needs an entry for every
			// selectable car.
			sRenderer.sprite = cars[selectedCar];
			shadowRenderer.sprite = carShadows[selectedCar];
		}

		//Support
		trail.SetActive(false);
		trailSpecial.SetActive(false);

		//Start the race
		CarsManager.AddCar(this, photonView);

 		//Set colors / shift
		if (!photonView.isMine || carAI) {
			// Needs CarsManager.carMaster to be set already by the player car's Start. A car
			// matching the master's model gets a tint with one channel zeroed: colorIndex 3
			// becomes 2 and gives yellow (1,1,0), the next gives 1 and magenta, then 0 gives cyan
			// and the index wraps back to 3.
			if (selectedCar == CarsManager.carMaster.selectedCar) {
				carColor = Color.blue;
				GameManager.colorIndex--;
				carColor = new Color((GameManager.colorIndex==0)?0f:1f, (GameManager.colorIndex==1)?0f:1f, (GameManager.colorIndex==2)?0f:1f);
				GameManager.colorIndex = (GameManager.colorIndex==0)?3:GameManager.colorIndex;
			} else {
				carColor = Color.white;
			}
		}
		// Owned player cars keep the default white.
		sRenderer.color = carColor;
	}

	void OnDisable(){
		// Runs on disable, which also covers destruction.
		CarsManager.RemoveCar(this, photonView);

		if (rankUser)
			Destroy(rankUser.gameObject);
		if (finishRankUser)
			Destroy(finishRankUser.gameObject);
	}
	
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			stream.Serialize(ref avgSkid);
			stream.Serialize(ref shieldActive);
			stream.Serialize(ref nosActive);
			
			// The reader always takes six values in this order, so the writer must keep the same
			// order and count.
			if (photonView.isMine) {
				stream.Serialize(ref lastCheckpoint);
				stream.Serialize(ref playerLap);
				stream.Serialize(ref playerRacePos);
			}
		} else {
			stream.Serialize(ref avgSkid);
			stream.Serialize(ref shieldActive);
			stream.Serialize(ref nosActive);
			
			stream.Serialize(ref lastCheckpoint);
			stream.Serialize(ref playerLap);
			stream.Serialize(ref playerRacePos);
		}
	}

	public void ToggleShield(bool active){
		shield.SetActive(active);
	}

	#region Bonus item effect

	[PunRPC]
	public void BonusMeteorExplodeCarAI(string killerName){
		foreach (Car c in CarsManager.cars) {
			if (c.carAI && c.carAIName != killerName) {
				c.GetComponent<CarController>().CollideEffect_Meteor(this, killerName);
				CarsManager.SendMeteorToCar(c);
			}
		}
	}
	
	[PunRPC]
	public void BonusMeteorExplodeCall(string killerName){		
		CarsManager.SendMeteorToOtherCars(this);
		CarsManager.carMaster.GetComponent<CarController>().CollideEffect_Meteor(this, killerName);
	}
	#endregion

	#region Race Events RPC
	[PunRPC]
	public void PlayerFinishedRace(){
		// The finish time comes from the owner's custom properties, and the race time is that time
		// minus the race start time.
		playerFinishTime = (float)photonView.owner.customProperties[Constants.CustomProperties.RaceFinished+"_"+photonView.viewID];
		playerRaceTime = playerFinishTime - RaceManager.raceStartTime;
		RaceFinishManager.Instance.PlayerFinishedRace();

		Debug.Log(photonView.owner.name+" Finish Time: "+playerFinishTime);

		FinishGameCountdown.Instance.PlayerFinishedRace(false);
	}

	[PunRPC]
	public void ActivateCarSpriteFlash(){
		carSpriteFlashActive = true;
		// At 1.5 seconds and 0.35 per step, the loop runs five times: translucent, normal,
		// translucent, normal, translucent, then the tint is restored.
		carSpriteFlashTimeLeft = 1.5f;
		StartCoroutine(CarSpriteFlash());
	}

	IEnumerator CarSpriteFlash(){
		if (!carSpriteFlashActive) yield break;
		carSpriteFlashActive = true;

		bool spriteActive = false;
		while (carSpriteFlashTimeLeft > 0) {
			if (spriteActive) {
				sRenderer.color = carColor;
				shadowRenderer.color = carColor;
			}
			else {
				sRenderer.color = Constants.Colors.Translucent30;
				shadowRenderer.color = Constants.Colors.Translucent30;
			}
			spriteActive = !spriteActive;
			yield return new WaitForSeconds(carSpriteFlashInterval);
			carSpriteFlashTimeLeft -= carSpriteFlashInterval;
		}

		// Restores carColor rather than white, so the tint set in Start survives the flash.
		sRenderer.color = carColor;
		shadowRenderer.color = carColor;
		carSpriteFlashActive = false;
	}
	#endregion

	void OnConnectedToMaster(){
		// Reaching the master server removes this car over the network.
		DestroySelfCar();
	}

	public void DestroySelfCar(){
		PhotonNetwork.Destroy(photonView);
	}
}
