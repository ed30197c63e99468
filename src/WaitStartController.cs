using UnityEngine;

/// <summary>
/// When Photon connects to the master server, this lets the menu continue past car selection, but
/// only while no race is playing or counting down and this object is active.
/// </summary>
public class WaitStartController : Photon.MonoBehaviour
{
    private void OnConnectedToMaster()
    {
        if (EventManager.state != EventManager.States.Playing && EventManager.state != EventManager.States.Countingdown && gameObject.activeInHierarchy)
        {
            MenuManager.Instance.CarSelectSucceed();
        }
    }
}
