/*
 * Highlights a language button in white when its language is the current one, and dims it to a
 * translucent color otherwise, then sets that language when the button is clicked.
 */
using UnityEngine;

public class ChangeLanguage : MonoBehaviour {

    public LocalizationLanguages buttonLanguage;
    private UISprite bgSprite;

    void Awake()
    {
        bgSprite = GetComponent<UISprite>();
    }

    void OnEnable()
    {
        // With this subscription, every enabled button recolors when any other button changes the
        // language.
        DriftDraftLocalization.LangChangedEvent += SetBGColor;
        SetBGColor();
    }

    void OnDisable()
    {
        DriftDraftLocalization.LangChangedEvent -= SetBGColor;
    }

    private void SetBGColor()
    {
        if (DriftDraftLocalization.GetLanguage() == buttonLanguage)
            bgSprite.color = Color.white;
        else
            bgSprite.color = Constants.Colors.Translucent60;
    }

    void OnClick()
    {
        DriftDraftLocalization.SetLanguage(buttonLanguage);
        // SetLanguage has already raised the event by this point, so this call repeats the
        // recolor.
        SetBGColor();
    }
}
