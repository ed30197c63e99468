using UnityEngine;

public class CarDraft : MonoBehaviour
{
	/// <summary>
	/// Draft trigger on a child object; a player-tagged car inside it makes the parent car lighter.
	/// </summary>
	CarController carController;

	// Use this for initialization
	void Start ()
	{
		// Needs the CarController on the parent object; it is looked up once at start.
		carController = transform.parent.GetComponent<CarController>();
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if (c.CompareTag(Constants.Tags.Player))
		{
			carController.DraftBoost();
		}
	}

	void OnTriggerExit2D(Collider2D c)
	{
		if (c.CompareTag(Constants.Tags.Player))
		{
			carController.DisableDraftBoost();
		}
	}
}
