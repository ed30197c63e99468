/*
 * Records once, in Awake, whether the device reports any network reachability, and keeps the
 * answer in a static flag.
 */
using UnityEngine;

public class InternetChecker : MonoBehaviour
{
    public static bool internetAvailable = false;

    void Awake()
    {
        internetAvailable = (Application.internetReachability != NetworkReachability.NotReachable);
    }
}
