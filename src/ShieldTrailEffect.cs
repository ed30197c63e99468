using UnityEngine;

/// <summary>
/// Rotates this object about its own position around -z by speed degrees each frame.
/// </summary>
public class ShieldTrailEffect : MonoBehaviour
{
    [SerializeField]
    private float speed;
	void Update ()
	{
        transform.RotateAround(transform.position, Vector3.back, speed);
	}
}
