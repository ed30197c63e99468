using UnityEngine;

/// <summary>
/// Passes this button's type to KonamiCodeManager each time the button is clicked.
/// </summary>
public class KonamiCodeButton : MonoBehaviour
{
    public KonamiCodeManager.Button buttonType;

    void OnClick()
    {
        KonamiCodeManager.Instance.ClickedButton(buttonType);
    }
}
