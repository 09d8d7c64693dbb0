/*
 * Holds a list of unique localization keys and the selected language name, and turns an XML text
 * asset from the Resources Languages folder into a key-to-text dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class LanguageSettings : ScriptableObject
{
    public List<string> Keys
    {
        get { return _keys; }
    }

    [HideInInspector]
    public string m_selectedLanguage;

    List<string> _keys = new List<string>();

    /// <summary>
    /// Ignores a key already in the list, so each key appears once.
    /// </summary>
    public void AddKey(string p_key)
    {
        if (!_keys.Contains(p_key))
        {
            _keys.Add(p_key);
        }
    }

    public Dictionary<string, string> LoadLanguageXML(string p_language = null)
    {
        // A null or empty argument falls back to the selected language.
        if (string.IsNullOrEmpty(p_language))
        {
            p_language = m_selectedLanguage;
        }

        Dictionary<string, string> ret = null;
        List<TextAsset> lAvailableTranslationTextAssets = Resources.LoadAll<TextAsset>("Languages/").ToList();
        TextAsset lLanguageFile = lAvailableTranslationTextAssets.Find(l => l.name == p_language);
        // Returns null when no asset under Languages has the requested name.
        if (lLanguageFile != null)
        {
            ret = new Dictionary<string, string>();
            XmlDocument lXmlDoc = new XmlDocument();
            lXmlDoc.XmlResolver = null;
            lXmlDoc.LoadXml(lLanguageFile.text);
            XmlElement root = lXmlDoc.DocumentElement;
            foreach (XmlElement element in root.ChildNodes)
            {
                // Each child of the root must be an element with a Key attribute; a repeated key
                // makes Dictionary.Add throw.
                ret.Add(element.Attributes["Key"].Value, element.InnerText);
            }
        }

        return ret;
    }
}
