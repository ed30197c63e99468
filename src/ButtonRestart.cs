/*
 * On click, removes the local player's networked objects, resets the event state, disconnects and
 * reloads scene 1. It sets the static flag that makes MenuManager open directly on car selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonRestart : MonoBehaviour
{
    private void OnClick()
    {
        if (PhotonNetwork.player != null)
        {
            PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
        }
        MenuManager.moveToCarSelect = true;
        EventManager.state = EventManager.States.NotStarted;
        PhotonNetwork.Disconnect();
        
        SceneManager.LoadScene(1);
    }
}
