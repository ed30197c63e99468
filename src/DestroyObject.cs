/*
 * After a delay set in the inspector, removes this networked object from the game.
 */
using UnityEngine;

public class DestroyObject : Photon.MonoBehaviour
{
    public float delay;

	void Start () 
    {
        Invoke("DestroySelf", delay);        
	}

    void DestroySelf()
    {
        if (photonView.isMine)
        {
            // Only the owner can destroy a networked object, so a client that does not own it has
            // to take a different path.
            PhotonNetwork.Destroy(gameObject);
        }
        else
        {
            // A client that does not own the object first hides it and turns off its collider,
            // then asks for ownership and retries every 0.1 s until it owns the object.
            if (GetComponent<Collider2D>())
                GetComponent<Collider2D>().enabled = false;

            if (GetComponent<SpriteRenderer>())
                GetComponent<SpriteRenderer>().enabled = false;

            photonView.RequestOwnership();
            Invoke("DestroySelf", 0.1f);
        }
    }
}
