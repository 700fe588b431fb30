// The game's languages: the language texts are shown in and the text packages that ResourceManager reads them from.
public static class Languages
{
	public enum Lang
	{
		NONE,
		VN,
		EN
	}

	public enum Package
	{
		INGAME
	}

	public static Lang s_currentLang = Lang.VN;

	// screens that show texts subscribe here to read them again when the language changes
	public static event CallbackNonParam CollectSetLanguageFunc;

	public static void SetLanguage(Lang lang)
	{
		if (lang == Lang.NONE || lang == s_currentLang)
		{
			return;
		}
		s_currentLang = lang;
		if (CollectSetLanguageFunc != null)
		{
			CollectSetLanguageFunc();
		}
	}
}
