/*
 * Turns off this object's 2D collider each time it is enabled, and Update turns it back on once
 * two seconds of game time have passed.
 */
using UnityEngine;

public class ButtonDelayPress : MonoBehaviour {

    private float enableTime;

    void OnEnable()
    {
        GetComponent<Collider2D>().enabled = false;
        enableTime = Time.time + 2;
    }

    void Update()
    {
        if (Time.time > enableTime && !GetComponent<Collider2D>().enabled)
            GetComponent<Collider2D>().enabled = true;
    }
}
