/*
 * Shows the Turkish splash sprite when the device language is Turkish, and then removes this
 * component.
 */
using UnityEngine;

public class LocalizeSplash : MonoBehaviour
{
    public Sprite spriteTR;

    void Awake()
    {
        if (Application.systemLanguage == SystemLanguage.Turkish)
            gameObject.GetComponent<SpriteRenderer>().sprite = spriteTR;

        Destroy(this);
    }
}
