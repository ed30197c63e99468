/*
 * On click, deactivates the target object and, if disableShade is set, also hides the menu's
 * blocking shade.
 */
using UnityEngine;

public class OnclickDisableTarget : MonoBehaviour
{
    public GameObject target;
    public bool disableShade;

    private void OnClick()
    {
        target.SetActive(false);
        if (disableShade)
        {
            MenuManager.ToggleShade(false);
        }
    }
}
