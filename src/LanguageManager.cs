using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static lookup of localized strings, loaded lazily on first use.
/// </summary>
public class LanguageManager {
    /// <summary>
    /// The default language.
    /// </summary>
    private static SystemLanguage defaultLanguage = SystemLanguage.English;
    /// <summary>
    /// The current system language.
    /// </summary>
    private static SystemLanguage currentSystemLanguage = SystemLanguage.Unknown;
    /// <summary>
    /// The language settings.
    /// </summary>
    private static LanguageSettings languageSettings;

    static Dictionary<string, string> _languageDictionary;

	//  
	// --- Custom code
	//

	/// <summary>
	/// When does not found language, use this one
	/// </summary>
	/// <value>The default language.</value>
    public static SystemLanguage DefaultLanguage{
		get {
			return defaultLanguage;
		}
		set {
			if (value != defaultLanguage) {
				defaultLanguage = value;
			}
		}
	}
    /// <summary>
    /// Reading runs Init, so the value reflects the language actually loaded.
    /// </summary>
    public static SystemLanguage CurrentLanguage{
		get {
			Init ();
			return currentSystemLanguage;
		}
	}

	/// <summary>
	/// Gets the language settings.
	/// </summary>
	/// <value>The language settings.</value>
	public static LanguageSettings LanguageSettings{
		get {
			if (languageSettings == null) {
                // Expects a LanguageSettings asset in Resources. An empty selected language is
                // filled with the default.
                languageSettings = Resources.Load<LanguageSettings>("LanguageSettings");
                if (string.IsNullOrEmpty(languageSettings.m_selectedLanguage)){
					languageSettings.m_selectedLanguage = DefaultLanguage.ToString();
				}
			}
			return languageSettings;
		}
	}

	/// <summary>
	/// Sets the language & Reload file.
	/// </summary>
	/// <param name="language">Language.</param>
    public static void SetLanguage(SystemLanguage language) {
        // If the file fails to load, the previous dictionary and its language stay.
        Dictionary<string, string> temp = LanguageSettings.LoadLanguageXML(language.ToString());
        if (temp != null)
        {
            currentSystemLanguage = language;
            _languageDictionary = temp;
        }
    }

	//  
	// --- Default code
	//

	/// <summary>
	/// Init Language Dictionary
	/// </summary>
	public static void Init(){
        // Tries the device language first, then the default. If both fail, the dictionary stays
        // null and loading is tried again on the next call.
        if (_languageDictionary == null) {
            currentSystemLanguage = Application.systemLanguage;
            Dictionary<string, string> temp = LanguageSettings.LoadLanguageXML(currentSystemLanguage.ToString());
            if (temp != null) {
                _languageDictionary = temp;
            }
        }
        if (_languageDictionary == null) {
            currentSystemLanguage = defaultLanguage;
            Dictionary<string, string> temp = LanguageSettings.LoadLanguageXML(currentSystemLanguage.ToString());
            if (temp != null)
            {
                _languageDictionary = temp;
            }
        }
	}


    /// <summary>
    /// Determines whether this <see cref="LanguageManager"/> has string for key the specified p_key.
    /// </summary>
    /// <returns><c>true</c> if this instance has string for key the specified p_key; otherwise, <c>false</c>.</returns>
    /// <param name="p_key">P_key.</param>
    public static bool HasStringForKey(string p_key){
		Init ();
        if(string.IsNullOrEmpty(p_key)) {
			return false;
		}
        if(_languageDictionary != null && _languageDictionary.ContainsKey(p_key)){
			return true;
		}
		return false;
	}
    /// <summary>
    /// Gets the string for key.
    /// </summary>
    /// <returns>The string for key.</returns>
    /// <param name="p_key">P_key.</param>
    public static string GetStringForKey(string p_key) {
		// A null or empty key gives "". A missing key, or no dictionary at all, returns the key
		// itself, so untranslated keys show on screen.
		Init ();
        if(string.IsNullOrEmpty(p_key)) {
			return "";
		}
        if(_languageDictionary == null){
			return p_key;
		}
        if (_languageDictionary.ContainsKey(p_key)) {
            return _languageDictionary[p_key];
        }
        return p_key;
	}
}
