/*
 * Picks the game's language and loads the title images that belong to it. Awake reads the saved
 * choice, or maps the device language when nothing is saved, and then fills up to three UISprites
 * from the LocalizationImages entry at that language's index. Awake also passes the matching name
 * to NGUI's Localization. The language is a static value, so SetLanguage can change it from any
 * button. SetLanguage saves the choice, raises LangChangedEvent and then updates NGUI. OnEnable
 * reloads the images and can slide them in with a tween.
 */
using System;
using DaikonForge.Tween;
using UnityEngine;


[Serializable]
public class LocalizationImages
{
    /// <summary>
    /// The entries at the same index in all three arrays describe one image.
    /// </summary>
    public string[] imageNames;
    public Vector3[] imagePositions;
    public Vector3[] imageScale;
}

public class DriftDraftLocalization : Singleton<DriftDraftLocalization> {
    public delegate void LangChanged();
    public static event LangChanged LangChangedEvent;

    public UISprite[] imagerenderers;
    public LocalizationImages[] localizations;
    /// <summary>
    /// This is static, so it holds one language for the whole game and every instance shares it.
    /// </summary>
    private static LocalizationLanguages language;
    public bool animate;

    /// <summary>
    /// The name at index i is the one passed to NGUI for the language whose integer value is i.
    /// </summary>
    private static string[] LocalizationNames = new string[]{"Turkish", "English", "Arabic", "French", "Italian", "Japanese", "Korean", "SimplifiedChinese", "Spanish", "Thai", "TraditionalChinese", "German", "Portuguese", "Russian"};


	void Awake()
    {
        // The default of -1 is returned when no language has been saved yet.
        language = (LocalizationLanguages)CryptoPlayerPrefs.GetInt(Constants.PPStrings.LanguageSelection, -1);

        if (language == LocalizationLanguages.NotDefined)
            ControlDeviceLanguage();

        SetLocalization();
        SetNGUILocalization();
	}

    void OnEnable()
    {
        SetLocalization();
        AnimateTexts();
    }

    private void AnimateTexts()
    {
        if (animate)
        {
            int dirMultiplier = 1;
            const float initialTime = 0.5f;
            const float delay = 0.35f;
            for (int i = 0; i < imagerenderers.Length; i++)
            {
                // Each image slides in from x = ±1000, and the side alternates with each image.
                // For example, image 0 starts at +1000 after 0.35 s, image 1 starts at -1000 after
                // 0.70 s, and image 2 starts at +1000 after 1.05 s.
                Tween.MoveFrom(imagerenderers[i].transform, new Vector3(dirMultiplier * 1000, imagerenderers[i].transform.localPosition.y), true).SetDuration(initialTime).SetDelay((i + 1) * delay).SetEasing(TweenEasingFunctions.EaseInCirc).Play();
                dirMultiplier *= -1;
            }
        }
    }

    private void SetLocalization()
    {
        // The language's integer value is used as an index into localizations, so that array needs
        // an entry for every language value.
        int current = (int)language;
        for (int i = 0; i < 3; i++)
        {
            // A language with fewer than three images blanks each extra sprite and scales it to
            // zero, which hides it.
            if (i < localizations[current].imageNames.Length)
            {
                imagerenderers[i].spriteName = localizations[current].imageNames[i];
                imagerenderers[i].MakePixelPerfect();
                imagerenderers[i].transform.localPosition = localizations[current].imagePositions[i];
                imagerenderers[i].transform.localScale = localizations[current].imageScale[i];
            }
            else
            {
                imagerenderers[i].spriteName = string.Empty;
                imagerenderers[i].transform.localScale = Vector3.zero;
            }
        }
    }

    private static void SetNGUILocalization()
    {
        Localization.language = LocalizationNames[((int)language)];
    }

    public static LocalizationLanguages GetLanguage()
    {
        return language;
    }

    public static void SetLanguage(LocalizationLanguages newLang)
    {
        language = newLang;
        CryptoPlayerPrefs.SetInt(Constants.PPStrings.LanguageSelection, (int)language);
        // Handlers run before NGUI's Localization.language is updated on the next line.
        LangChangedEvent();
        SetNGUILocalization();
    }

    /// <summary>
    /// Runs only when nothing has been saved, and it does not save the result.
    /// SystemLanguage.Chinese maps to SimpleChinese, and any device language not listed here falls
    /// back to English.
    /// </summary>
    private void ControlDeviceLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Turkish:
                language = LocalizationLanguages.Turkce;
                break;
            case SystemLanguage.English:
                language = LocalizationLanguages.English;
                break;
            case SystemLanguage.Arabic:
                language = LocalizationLanguages.Arabic;
                break;
            case SystemLanguage.French:
                language = LocalizationLanguages.French;
                break;
            case SystemLanguage.Italian:
                language = LocalizationLanguages.Italian;
                break;
            case SystemLanguage.Japanese:
                language = LocalizationLanguages.Japanese;
                break;
            case SystemLanguage.Korean:
                language = LocalizationLanguages.Korean;
                break;
            case SystemLanguage.Chinese:
                language = LocalizationLanguages.SimpleChinese;
                break;
            case SystemLanguage.Spanish:
                language = LocalizationLanguages.Spanish;
                break;
            case SystemLanguage.Thai:
                language = LocalizationLanguages.Thai;
                break;
            case SystemLanguage.German:
                language = LocalizationLanguages.Deutsch;
                break;
            case SystemLanguage.Portuguese:
                language = LocalizationLanguages.Portuguese;
                break;
            case SystemLanguage.Russian:
                language = LocalizationLanguages.Russian;
                break;
            default:
                language = LocalizationLanguages.English;
                break;
        }
    }
}
