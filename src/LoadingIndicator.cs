using UnityEngine;
using System.Collections;

/// <summary>
/// Spins this object in -45° steps about z while it is enabled. Eight steps make one turn, so a
/// full turn takes 0.6 s.
/// </summary>
public class LoadingIndicator : MonoBehaviour
{
    private float rotateTime = 0.075f;

    void OnEnable()
    {
        // The coroutine is started by its name so that StopCoroutine can stop it by the same name.
        StartCoroutine("Rotate");
    }

    void OnDisable()
    {
        StopCoroutine("Rotate");
    }

    IEnumerator Rotate()
    {
        while (true)
        {
            transform.Rotate(new Vector3(0,0,-45));
            yield return new WaitForSeconds(rotateTime);
        }
    }
}
