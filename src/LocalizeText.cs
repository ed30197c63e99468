/*
 * Each time the object is enabled, sets the UILabel on the same GameObject to the Turkish text on
 * Turkish systems and to the English text otherwise.
 */
using UnityEngine;

public class LocalizeText : MonoBehaviour
{
    public string textTR;

    public string textEN;

    private UILabel label;

    void Awake()
    {
        // Awake runs before OnEnable, so the label is cached before its first use.
        label = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        if (Application.systemLanguage == SystemLanguage.Turkish)
        {
            label.text = textTR;
        }
        else
        {
            // Every non-Turkish system language falls back to English.
            label.text = textEN;
        }
    }
}
