/// <summary>
/// The values index DriftDraftLocalization's LocalizationNames, so the order must match it.
/// </summary>
public enum LocalizationLanguages
{
	NotDefined = -1,
	Turkce, English, Arabic, French, Italian, Japanese, Korean,
	SimpleChinese, Spanish, Thai, TraditionalChinese, Deutsch, Portuguese, Russian
}
