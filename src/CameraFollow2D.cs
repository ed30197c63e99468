/*
 * Moves this object each frame to the player car's x and y, and keeps the z that the main camera
 * had at Start.
 */
using UnityEngine;

public class CameraFollow2D : MonoBehaviour {

    private Vector3 posVector;

    void Start()
    {
        posVector = new Vector3(0, 0, Camera.main.transform.position.z);
    }

    void Update()
    {
        // While no player car exists, the camera stays where it is.
        if (CarPlayer.CarTransform == null) return;

        posVector.x = CarPlayer.CarTransform.position.x;
        posVector.y = CarPlayer.CarTransform.position.y;

        transform.position = posVector;
    }

}
