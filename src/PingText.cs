/*
 * Every frame, writes the current network ping from PhotonNetwork.GetPing into a UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PingText : MonoBehaviour
{
    private Text label;

    private void Awake()
    {
        label = GetComponent<Text>();
    }

    private void Update()
    {
        label.text = PhotonNetwork.GetPing().ToString();
    }
}
