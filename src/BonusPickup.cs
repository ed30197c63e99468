using UnityEngine;

/// <summary>
/// A bonus box: a trigger tagged Pickup. Taken by the player, it hides for a few seconds.
/// </summary>
public class BonusPickup : MonoBehaviour
{
	const float RESPAWN_TIME = 3f;

	SpriteRenderer sRenderer;
	Collider2D pickupCollider;

	void Awake()
	{
		sRenderer = GetComponent<SpriteRenderer>();
		pickupCollider = GetComponent<Collider2D>();
		BonusPickupController.PickupList.Add(this);
	}

	public void DisablePickup()
	{
		_TogglePickup(false);
		Invoke("_EnablePickup", RESPAWN_TIME);
	}

	void _EnablePickup()
	{
		_TogglePickup(true);
	}

	void _TogglePickup(bool active)
	{
		sRenderer.enabled = active;
		pickupCollider.enabled = active;
	}

	/// <summary>
	/// Dimmed while the player holds a bonus.
	/// </summary>
	public void FadePickup()
	{
		sRenderer.color = Constants.Colors.Translucent30;
	}

	public void UnfadePickup()
	{
		sRenderer.color = Color.white;
	}
}
