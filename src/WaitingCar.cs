/*
 * Fills one slot of the pre-race waiting screen from CarsManager each time OnCarUpdated fires. If
 * the slot holds a car, it shows that car's sprite, background and name and plays the motor-start
 * sound; otherwise it resets to an empty translucent slot. OnEnable clears the slot before
 * subscribing, so it stays empty until the next update.
 */
using UnityEngine;

using UnityEngine.UI;

public class WaitingCar : Photon.MonoBehaviour {
	private int carIndex;
	[SerializeField]
	private string carName;
	[SerializeField]
	private int slotIndex;

	[SerializeField]
	private Image carSprite;

	[SerializeField]
	private Car CarPrefabReference;

	[SerializeField]
	private UISprite carRenderer;

	[SerializeField]
	private UISprite bgRenderer;
	[SerializeField]
	private UILabel nameLabel;

	private bool isPlayer;

	private void OnEnable () {
		_RemoveCar();
		CarsManager.OnCarUpdated += _SetupCars;
	}

	private void OnDisable () {
		CarsManager.OnCarUpdated -= _SetupCars;
	}

	private void _SetupCars () {
		var c = CarsManager.GetCar( slotIndex );
		if ( c != null ) {
			carIndex = c.selectedCar;
			// AI cars show their assigned name, and player cars show their network owner's name.
			if ( c.carAI ) {
                carName = c.carAIName;
			}
            else {
                carName = c.photonView.owner.name;
            }
			isPlayer = c.photonView.owner.isLocal;
            _SetCar( c.carSpecialActive );
            SoundManager.Instance.PlaySFX_MotorStart();
		}
		else {
			_RemoveCar();
		}
	}

	private void _SetCar(bool isSpecialCar) {
		carSprite.color = Color.white;
		if (isSpecialCar)
		{
			// The special car always uses sprite 49 of the prefab's cars, whatever carIndex is.
			carSprite.sprite = CarPrefabReference.cars [49];
		}
		else
		{
			carSprite.sprite = CarPrefabReference.cars[carIndex];
		}
		// The background follows carIndex even for the special car.
		bgRenderer.spriteName = Constants.Sprites.CarBG[carIndex];
        nameLabel.text = carName;
        bgRenderer.color = Color.white;
		// Only other players' cars are tinted: if they picked the same car as the master car they
		// get their own carColor, otherwise white.
		if ( !isPlayer ) {
			if ( CarsManager.carMaster.selectedCar == carIndex ) {
				carRenderer.color = CarsManager.GetCar(slotIndex).carColor;
			}
			else {
				carRenderer.color = Color.white;
			}
		}
	}

	private void _RemoveCar () {
		carRenderer.spriteName = "car123";
		// An empty slot picks its background by slot index, not car index.
		bgRenderer.spriteName = Constants.Sprites.CarBG[slotIndex];
		nameLabel.text = string.Empty;
		bgRenderer.color = Constants.Colors.Translucent30;

		carSprite.color = new Color(0,0,0,0);
	}
}
