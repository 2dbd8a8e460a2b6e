/*
 * Loads a comma-separated localization resource into one key-to-text table per locale. Lookups use
 * the device language first, then English, then missingTextString. LoadLocalizedText must run
 * before GetLocalizedValue, because it creates the tables and picks the device locale through
 * GetSystemLocale. isReady is set once loading ends, whether or not the file was found. Instance
 * finds and caches the scene's manager for callers such as the gems menu and LocalizedText.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    private static LocalizationManager localizationManager;
    public string missingTextString = "text_not_found";
    private Locale systemLocale;
    private Dictionary<Locale, Dictionary<string, string>> localizations;
    private bool isReady;
    private List<Locale> localeList;
    public static LocalizationManager Instance()
    {
        // Unity's overloaded bool test also treats a destroyed cached instance as missing, which
        // triggers a new search. If none exists, the error is logged and null is returned.
        if (!localizationManager)
        {
            localizationManager = FindObjectOfType(typeof(LocalizationManager)) as LocalizationManager;
            if (!localizationManager)
            {
                Debug.LogError("There needs to be one active UpgradeManager script on a GameObject in your scene.");
            }
        }

        return localizationManager;
    }

    /// <summary>
    /// Languages outside this map resolve to English.
    /// </summary>
    public void GetSystemLocale()
    {

        Dictionary<SystemLanguage, Locale> languageDict = new Dictionary<SystemLanguage, Locale>()
        {
            { SystemLanguage.ChineseSimplified, Locale.cn_s },
            { SystemLanguage.ChineseTraditional, Locale.cn_t },
            { SystemLanguage.German, Locale.de },
            { SystemLanguage.English, Locale.en },
            { SystemLanguage.Japanese,  Locale.jp },
            { SystemLanguage.Korean, Locale.kr },
            { SystemLanguage.Russian, Locale.ru },
        };

        if (languageDict.ContainsKey(Application.systemLanguage))
        {
            systemLocale = languageDict[Application.systemLanguage];
        }
        else
        {
            systemLocale = Locale.en;
        }
    }

    public void LoadLocalizedText(string fileName)
    {
        // Sets the file's column order: column 0 is the key and column i+1 holds the text for
        // localeList[i]. So column 1 is English and column 7 is Simplified Chinese.
        localeList = new List<Locale>()
        {
            Locale.en,
            Locale.jp,
            Locale.kr,
            Locale.de,
            Locale.ru,
            Locale.cn_t,
            Locale.cn_s
        };

        GetSystemLocale();
        // Rebuilt on each load, so calling this again discards earlier entries.
        localizations = new Dictionary<Locale, Dictionary<string, string>>();
        foreach (Locale locale in localeList)
        {
            localizations[locale] = new Dictionary<string, string>();
        }

        TextAsset file = Resources.Load(fileName) as TextAsset;
        if (file != null)
        {
            // Splitting on \r and \n separately turns CRLF endings into extra empty lines. An
            // empty line yields a single empty field and stores nothing.
            char[] newLine = { '\r', '\n' };
            char[] comma = { ',' };
            string[] lines = file.text.Split(newLine);

            foreach (string line in lines)
            {
                string[] features = line.Split(comma);
                if (features.Length > 0)
                {
                    string key = features[0];
                    for (int i = 0; i < localeList.Count; i++)
                    {
                        if (localizations.ContainsKey(localeList[i]))
                        {
                            // Per locale, the first row that defines a key wins; later duplicates
                            // are only logged.
                            if (localizations[localeList[i]].ContainsKey(key))
                            {
                                Debug.Log("[LM] Localization lang/key already loaded " + localeList[i] + "/" + key);
                            }
                            else
                            {
                                // A short row leaves later locales without the key, and
                                // GetLocalizedValue then falls back to English. Example: the row
                                // watch,Watch,X stores text for en and jp only.
                                if (features.Length > (i + 1))
                                {
                                    string value = features[i + 1];

                                    // replace semi-colon with comma instead (different cultures)
                                    if (value.Contains(";"))
                                    {
                                        value = value.Replace(";", ",");
                                    }

                                    localizations[localeList[i]][key] = value;
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("[LM] Localization lang not found " + localeList[i]);
                        }
                    }
                }
                else
                {
                    Debug.Log("[LM] Invalid Entry " + features);
                }
            }

            Debug.Log("Data loaded, dictionary contains: " + localizations[Locale.en].Count + " entries");
        }
        else
        {
            Debug.LogError("Cannot find file!");
        }

        // Set even when the file is missing, which leaves every table empty.
        isReady = true;
    }

    /// <summary>
    /// Throws if LoadLocalizedText has not run, since localizations is still null. A stored empty
    /// cell counts as found: for the row k,Hello, a Japanese device gets an empty string rather
    /// than Hello.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        string result = missingTextString;
        if (localizations.ContainsKey(systemLocale))
        {
            if (localizations[systemLocale].ContainsKey(key))
            {
                result = localizations[systemLocale][key];
            }
            else
            {
                Debug.Log("[LM] key: " + key + " is not found in locale: " + systemLocale);
            }
        }
        else
        {
            Debug.Log("[LM] SystemLocale not found: " + systemLocale);
        }

        // The fallback is keyed on the sentinel text, so a translation that equals
        // missingTextString also triggers the English lookup.
        if (result == missingTextString)
        {
            if (localizations.ContainsKey(Locale.en))
            {
                if (localizations[Locale.en].ContainsKey(key))
                {
                    result = localizations[Locale.en][key];
                }
                else
                {
                    Debug.Log("[LM] key: " + key + " is not found in locale: " + Locale.en);
                }
            }
        }

        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }

    private Locale GetLocaleFromString(string localeString)
    {
        // Maps short locale codes to Locale values. Unmatched strings, including ru, return
        // English.
        switch (localeString)
        {
            case "aa":
                return Locale.aa;
            case "cn_s":
                return Locale.cn_s;
            case "cn_t":
                return Locale.cn_t;
            case "de":
                return Locale.de;
            case "en":
                return Locale.en;
            case "jp":
                return Locale.jp;
            case "kr":
                return Locale.kr;
            default:
                return Locale.en;
        }
    }
}
