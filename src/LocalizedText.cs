/*
 * On Start, replaces this object's Text with the localized value for key, keeping the authored
 * text when no translation exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string key;

    private void Start()
    {
        Text text = GetComponent<Text>();

        string result = LocalizationManager.Instance().GetLocalizedValue(key);
        if (result != LocalizationManager.Instance().missingTextString)
        {
            text.text = result;
        }
    }
}
