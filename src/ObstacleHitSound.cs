using UnityEngine;

/// <summary>
/// Plays a collision sound that depends on the obstacle's type.
/// </summary>
public class ObstacleHitSound : MonoBehaviour
{
    public enum ObstacleType
    {
        Obs_Tire,
        Obs_Tree,
        Obs_Barrel,
    }

    public ObstacleType type;

	void OnCollisionEnter2D(Collision2D c)
    {
        // Only objects tagged as the player trigger a sound. The inspector type picks the barrel,
        // tire or tree sound, and any other type value plays nothing.
        if (c.gameObject.CompareTag(Constants.Tags.Player))
        {
            switch (type)
	        {
		        case ObstacleType.Obs_Barrel:
                    SoundManager.Instance.PlaySFX_CarHitBarrel();
			        break;
                case ObstacleType.Obs_Tire:
                    SoundManager.Instance.PlaySFX_CarHitTire();
			        break;
                case ObstacleType.Obs_Tree:
                    SoundManager.Instance.PlaySFX_CarHitTree();
			        break;
	        }
        }
	}
}
