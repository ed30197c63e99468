/*
 * Drives a networked mine, oil slick or rocket after it is spawned. A rocket moves forward every
 * frame. After a short arming delay, a car that enters the trigger gets the matching CarController
 * effect. When a hit counts, the item is destroyed over the network, and this client takes
 * ownership first if it does not already have it.
 */
using UnityEngine;

//*******************************
// BonusPickupItem.cs
// Defines the behaviour of bonus items
// Mine, Oil, Rocket
//*******************************
public class BonusPickupItem : Photon.MonoBehaviour  {
	bool isActive = false;

	[SerializeField]
	BonusPickupController.Pickups pickupItem; 

	/// <summary>
	/// Rocket speed in units per second; Start gives PhotonTransformView the same velocity so
	/// remote copies move alike.
	/// </summary>
	float rocketSpeedMultiplier = 20f;

	void Start(){
		if (pickupItem == BonusPickupController.Pickups.Rocket) {
			GetComponent<PhotonTransformView>().SetSynchronizedValues(transform.up*rocketSpeedMultiplier, 0);
		}
	}

	void Update(){
		if (pickupItem == BonusPickupController.Pickups.Rocket) {
			//Move forward
			transform.position += transform.up*rocketSpeedMultiplier*Time.deltaTime;
		}
	}

	void OnEnable(){
		// Triggers are ignored for the first 0.1 seconds; the item spawns at the dropping car's
		// position.
		Invoke("_ToggleActive", 0.1f);
	}

	void OnTriggerEnter2D(Collider2D c){
		if (!isActive) return;
		
		bool otherHit = _TriggerItem(c.gameObject);
		
		if (otherHit) _DestroyItem();
	}

	void _ToggleActive(){
		isActive = true;

		if (pickupItem == BonusPickupController.Pickups.Rocket) {
			SoundManager.Instance.PlaySFX_MissileFlight();
		}
	}
	
	//Return flag=> true: there is a hit, false: nothing happens
	bool _TriggerItem(GameObject g){
		string killedName = null;
		// Only a car is hit; a wall or another pickup leaves the item as it is.
		if (g.GetComponent<CarController>() == null) return false;
		
		switch(pickupItem){
		case BonusPickupController.Pickups.Mine:
			killedName = g.GetComponent<CarController>().CollideEffect_Mine();
			break;
		case BonusPickupController.Pickups.Oil:
			g.GetComponent<CarController>().CollideEffect_Oil();
			// Oil always counts as a hit, so it vanishes on the first car; mines and rockets count
			// only when the effect returns a name.
			return true;
		case BonusPickupController.Pickups.Rocket:
			killedName = g.GetComponent<CarController>().CollideEffect_Rocket((int)photonView.instantiationData[1]);
			break;
		default:
			Debug.LogWarning("Pickup behaviour is not defined! "+g.name);
			break;
		}

		if (killedName != null) {
			// Index 0 is the name set in _SpawnPickupItem; an empty name goes to KillReport, any
			// other name to KillReportAI.
			string killerName = photonView.instantiationData[0].ToString();
			if (killerName == string.Empty || killerName == null)
				KillsManager.KillReport(string.Empty, killedName, pickupItem);
			else
				KillsManager.KillReportAI(killerName, killedName, pickupItem);
			return true;
		}else return false;
	}

	void _DestroyItem(){
		if (photonView.isMine)
			PhotonNetwork.Destroy(gameObject);
		else {
			if (GetComponent<Collider2D>())
				GetComponent<Collider2D>().enabled = false;
			if (GetComponent<SpriteRenderer>())
				GetComponent<SpriteRenderer>().enabled = false;
			
			photonView.RequestOwnership();
			Invoke("_DestroyItem", 0.1f);
		}
	}
}
