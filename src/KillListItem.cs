/*
 * A kill-feed entry that shows killer, victim and weapon icon, then fades out and destroys itself.
 */
using UnityEngine;

public class KillListItem : MonoBehaviour {
	
	[SerializeField]
	private UILabel killerLabel, killedLabel;

	[SerializeField]
	private UISprite killedWithIcon;

	[SerializeField]
	private UIWidget widget;

	public void SetKillListItem(string killer, string killed, BonusPickupController.Pickups killedWith){
		killerLabel.text = killer;
		killedLabel.text = killed;

		// Stays empty for pickups other than Mine, Rocket and Meteor, so those kills set no icon
		// name.
		string sprString = string.Empty;

		if (killedWith == BonusPickupController.Pickups.Mine){
			sprString = Constants.Sprites.KilledWithMine;
		}
		else if (killedWith == BonusPickupController.Pickups.Rocket) {
			sprString = Constants.Sprites.KilledWithRocket;
		}
        else if (killedWith == BonusPickupController.Pickups.Meteor)
        {
            sprString = Constants.Sprites.KilledWithMeteor;
        }

        killedWithIcon.spriteName = sprString;
	}

	private void Update () { 
		// Each frame moves alpha 0.2 times deltaTime of the way to 0, an exponential fade;
		// starting from 1 it drops below 0.22 after about 7.6 seconds.
		widget.alpha = Mathf.Lerp (widget.alpha, 0, Time.deltaTime * 0.2f);
		
		if (widget.alpha < 0.22f){
			Destroy(gameObject);
		}
	}
}
