/*
 * Gives a car one random bonus when it drives through a pickup trigger, then carries out that
 * bonus when it is used. A trigger hit picks a weighted random entry and stores it as the single
 * held bonus. A non-AI car shows the bonus and waits for UseActivePickup from the bonus button,
 * while an AI car schedules UseActivePickup itself after a random delay. Using a bonus plays a
 * sound, then spawns a networked item, calls a CarController effect or sends meteor RPCs, and
 * clears the held slot. Pickups in the static list are faded when a non-AI car takes a bonus and
 * unfaded once it is used.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections.Generic;

//*******************************
// BonusPickupController.cs
// Controls which bonus to get randomly, when to use it, plus does all the action related things
//*******************************
public class BonusPickupController : MonoBehaviour {
	/// <summary>
	/// Order matters: weight index i maps to enum value i+1, so weights 0 to 5 map to Mine, Oil,
	/// Booster, Meteor, Shield and Rocket.
	/// </summary>
	public enum Pickups { 
		None,
		Mine,
		Oil,
		Booster,
		Meteor,
		Shield,
		Rocket,
	}
	/// <summary>
	/// Set in Awake only by cars that are not AI; the bonus button calls through it.
	/// </summary>
	public static BonusPickupController Instance;
	public static List<BonusPickup> PickupList = new List<BonusPickup>();
	/// <summary>
	/// Must equal the number of Pickups values after None and the length of the weight table read
	/// by _SelectRandomPickup.
	/// </summary>
	public const int PICKUPS_LENGTH = 6;

	CarController carScript;
	Car car;
	/// <summary>
	/// Holds one bonus at a time; None means the slot is empty and a new pickup may be taken.
	/// </summary>
	Pickups activePickup = Pickups.None;

	void Awake() {
		carScript = GetComponent<CarController>();
		car = GetComponent<Car>();

		if (!carScript.carAI)
			Instance = this;
	}

	void OnTriggerEnter2D(Collider2D c){
		if (!c.CompareTag(Constants.Tags.Pickup)) return;
		// A car already holding a bonus ignores further pickups.
		if (activePickup != Pickups.None) return;

		// Only non-AI cars disable the touched pickup and fade the rest, so an AI car takes a
		// bonus without removing it.
		if (!carScript.carAI) {
			c.gameObject.GetComponent<BonusPickup>().DisablePickup();
			_FadeAll();
		}
		
		//Select pickup
		_SetRandomPickup();
	}
	
	void _SetRandomPickup(){
		if (carScript.carAI) {
			//AI
			if (activePickup != Pickups.None) return;

			activePickup = _SelectRandomPickup();
			
			// Invoke calls by name, so renaming UseActivePickup breaks this; the delay is 1 to 5
			// seconds because Random.value is 0 to 1.
			Invoke("UseActivePickup", 1f+UnityEngine.Random.value*4f);
		}
		else {
			//Player
			if (activePickup != Pickups.None) return;

			activePickup = _SelectRandomPickup();

			// The bonus stays held until the button calls UseActivePickup.
			ActiveBonusRenderer.Instance.NewBonusText(activePickup);
			SoundManager.Instance.PlaySFX_BonusPickup();
		}
	}

	/// <summary>
	/// Weighted pick: with weights 2,1,1 the total is 4 and a roll of 0..3 lands on the first entry
	/// for 0 and 1, the second for 2 and the third for 3; a weight of 0 is never picked.
	/// </summary>
	Pickups _SelectRandomPickup(){
		int weightTotal = 0;
		for (int i=0; i<PICKUPS_LENGTH; i++) {
			weightTotal += ParseManager.BonusSelectionWeight[i];
		}
		
		// Int overload of Range excludes the max, so the roll spans 0..weightTotal-1.
		int randWeight = UnityEngine.Random.Range(0, weightTotal);
		
		int weightCounter = 0;
		for (int i=0; i<PICKUPS_LENGTH; i++) {
			weightCounter += ParseManager.BonusSelectionWeight[i];
			if (randWeight < weightCounter) {
				// The offset skips None: i of 0 returns Mine and i of 5 returns Rocket.
				return (Pickups)(i+1); //first pickup is "none"
			}
		}

		//error
		Debug.LogError("Weight Selection Algorith Broke Returning Bonus None");
		// Reached only if every weight is 0.
		return Pickups.None;
	}
	
	public void UseActivePickup(){
		switch(activePickup){
		case Pickups.Mine:
			activePickup = Pickups.None;
			
			SoundManager.Instance.PlaySFX_MineLay();
			_SpawnPickupItem(Constants.Prefabs.PickupItem_Mine);
			break;
		case Pickups.Oil:
			activePickup = Pickups.None;
			
			SoundManager.Instance.PlaySFX_OilDrop();
			_SpawnPickupItem(Constants.Prefabs.PickupItem_Oil);
			break;
		case Pickups.Booster:
			activePickup = Pickups.None;

			SoundManager.Instance.PlaySFX_NosStart();
			carScript.BonusItemEffect_Booster();
			break;
		case Pickups.Shield:
			activePickup = Pickups.None;
			
			SoundManager.Instance.PlaySFX_ShieldActivate();
			carScript.BonusItemEffect_Shield();
			break;
		case Pickups.Rocket:
			activePickup = Pickups.None;
			
			SoundManager.Instance.PlaySFX_MissileShoot();
			_SpawnPickupItem(Constants.Prefabs.PickupItem_Rocket);
			break;
		case Pickups.Meteor:
			activePickup = Pickups.None;
			
			// An AI car sends its own carAIName and calls both RPCs on all clients. The player
			// sends BonusMeteorExplodeCall only to others, so its own master car is not hit by it.
			if (carScript.carAI) {
				carScript.GetComponent<PhotonView>().RPC(Constants.RPCs.BonusMeteorExplodeCall, PhotonTargets.All, car.carAIName);
				carScript.GetComponent<PhotonView>().RPC(Constants.RPCs.BonusMeteorExplodeCarAI, PhotonTargets.All, car.carAIName);
			} else {
				CarsManager.SendMeteorToNotMasterCars();

				// The name is read from the owner's custom properties under the CarName key plus
				// the view ID, the same key Car.Start uses.
				string killerName = (string)carScript.GetComponent<PhotonView>().owner.customProperties[Constants.CustomProperties.CarName+"_"+carScript.GetComponent<PhotonView>().viewID];
				carScript.GetComponent<PhotonView>().RPC(Constants.RPCs.BonusMeteorExplodeCall, PhotonTargets.Others, killerName);
				carScript.GetComponent<PhotonView>().RPC(Constants.RPCs.BonusMeteorExplodeCarAI, PhotonTargets.All, killerName);
			}
			break;
		default:
			break;
		}

		// This also runs for None, so the player's bonus text is refreshed even when nothing was
		// held.
		activePickup = Pickups.None;

		if (!carScript.carAI) {
			ActiveBonusRenderer.Instance.NewBonusText(activePickup);
			_UnfadeAll();
		}
	}

	void _SpawnPickupItem(string prefabName){
		// Instantiation data holds the killer name at index 0 and the view ID at index 1;
		// BonusPickupItem reads both back when it hits.
		string killerName = (string)carScript.GetComponent<PhotonView>().owner.customProperties[Constants.CustomProperties.CarName+"_"+carScript.GetComponent<PhotonView>().viewID];
		PhotonNetwork.Instantiate(prefabName, transform.position, transform.rotation, 0, new object[]{killerName, carScript.GetComponent<PhotonView>().viewID});
	}

	static void _FadeAll(){
		for (int i=0; i<PickupList.Count; i++) {
			BonusPickup g = PickupList[i];
			
			//IF pickup is destroyed by another player
			if (g == null) {
				// Unity's == null is true for destroyed objects; stepping i back after RemoveAt
				// keeps the next entry from being skipped.
				PickupList.RemoveAt(i);
				i--;
			}
			else
				g.FadePickup();
		}
	}
	
	static void _UnfadeAll(){
		for (int i=0; i<PickupList.Count; i++) {
			BonusPickup g = PickupList[i];
			
			//IF pickup is destroyed by another player
			if (g == null) {
				// Same cleanup as in _FadeAll.
				PickupList.RemoveAt(i);
				i--;
			}
			else
				g.UnfadePickup();
		}
	}
}
