/*
 * Holds the word table for the current language and notifies listeners through the static
 * OnLanguageChanged event. SetPrevious and Change both store the language, rebuild the table from
 * the Resources text asset UI/Translations, and raise the event; only their log text differs. The
 * XML is read from the first languages element. Each string child of the element named after the
 * Vernacular member, such as BahasaMalaysia, is stored under its name attribute.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

namespace Managers
{
    public class LanguageManager : MonoBehaviour
    {
        public delegate void LanguageEvent();
        /// <summary>
        /// Static, so listeners subscribe without a reference to the manager; PublishEvent skips
        /// raising it when nobody is subscribed.
        /// </summary>
        public static event LanguageEvent OnLanguageChanged;

        private Globals.Vernacular _currentLanguage;
        private Dictionary<string, string> _words;

        public Globals.Vernacular CurrentLanguage { get { return _currentLanguage; } }

        public void SetPrevious(Globals.Vernacular language)
        {
            Manager.Debug.Display("Setting the language...");

            _currentLanguage = language;
            LoadLanguage(_currentLanguage.ToString());
            PublishEvent();
        }

        public void Change(Globals.Vernacular language)
        {
            Manager.Debug.Display("Changing the language...");

            _currentLanguage = language;
            LoadLanguage(_currentLanguage.ToString());
            PublishEvent();
        }

        public void Refresh()
        {
            // Raises the event again without reloading, so listeners can read their strings again.
            PublishEvent();
        }

        public string GetString(string key)
        {
            string result;

            // Needs an earlier SetPrevious or Change, because only LoadLanguage creates the table.
            // Unknown keys return a visible placeholder instead of throwing.
            if (_words.TryGetValue(key, out result))
            {
                return result;
            }
            else
            {
                return "-key-not-found-";
            }
        }

        //**********************************************************************************
        //PRIVATE
        //**********************************************************************************

        private void LoadLanguage(string language)
        {
            TextAsset languageData = (TextAsset)Resources.Load("UI/Translations", typeof(TextAsset));

            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external resources referenced by the XML are not fetched.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(languageData.text);

            XmlNodeList languages = xmldoc.GetElementsByTagName("languages");

            // GetElementsByTagName never returns null, so the test is on the languages element and
            // its child for this language; when either is absent, no word is loaded.
            _words = new Dictionary<string, string>();
            if (languages[0] != null && languages[0][language] != null)
            {
                XmlNodeList lang = languages[0].ChildNodes;

                for (int i = 0; i < lang.Count; i++)
                {
                    if (lang[i].Name == language)
                    {
                        XmlNodeList words = lang[i].ChildNodes;

                        for (int j = 0; j < words.Count; j++)
                        {
                            if (words[j].Name == "string")
                            {
                                // Dictionary.Add throws on a repeated name within one language,
                                // and a string element without a name attribute fails here as
                                // well.
                                _words.Add(words[j].Attributes["name"].Value, words[j].InnerText);
                            }
                        }
                    }
                }
            }
            else
            {
                Manager.Debug.Display("Language not found in file");
            }
        }

        private void PublishEvent()
        {
            if (OnLanguageChanged != null)
            {
                OnLanguageChanged();
            }
        }
    }
}
