/*
 * Uses the held bonus through BonusPickupController.Instance, but only while the event state is
 * Playing.
 */
using UnityEngine;

public class BonusPickupUse : MonoBehaviour {
	public void OnClick(){
		if (EventManager.state == EventManager.States.Playing)
			BonusPickupController.Instance.UseActivePickup();
	}
}
