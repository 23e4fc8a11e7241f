/*
 * Loads, upgrades or creates player preferences in PlayerPrefs under the keys Version, Language,
 * MenuMusic and MenuFx, and holds them in a PreferenceData. Start picks the path by comparing the
 * stored Version with PreferenceData's. It then pushes the language and volumes to LanguageManager
 * and AudioManager, so those managers must already be set up. Saving later pulls the live values
 * back from the same managers.
 */
using UnityEngine;

namespace Managers
{
    public class PreferenceManager : MonoBehaviour
    {
        //DATA
        private Globals.ReleaseSetting release;
        /// <summary>
        /// Version number read from PlayerPrefs; it stays 0 when nothing was stored.
        /// </summary>
        private int dataVersion;
        /// <summary>
        /// Set in the inspector; DebugManager checks it before every console line.
        /// </summary>
        [SerializeField]
        private bool debugEnabled;
        private PreferenceData data;



        //GETTERS & SETTERS
        public Globals.ReleaseSetting Release
        {
            get { return release; }
            set { release = value; }
        }

        public int DataVersion { get { return dataVersion; } }
        public bool DebugEnabled { get { return debugEnabled; } }
        public PreferenceData Data { get { return data; } }

        void Start()
        {
            data = new PreferenceData();

            //There is previous data
            if (PlayerPrefs.HasKey("Version"))
            {
                dataVersion = PlayerPrefs.GetInt("Version");

                //Same version, load preferences
                if (data.Version == dataVersion)
                {
                    LoadPrefs();
                }
                else
                {
                    UpgradePreferences();
                }
            }
            //Save preferences for the first time
            else
            {
                Manager.Debug.Display("Using default preferences", Globals.MessageType.Debug);
                // data still holds the constructor defaults here, so those become the stored
                // values.
                SaveDefaultPrefs();
            }

            //Update the managers' information
            UpdateManagers();
        }

        public string Version()
        {
            string ver = string.Empty;

            // An unset release is the enum's first member, Debug. For example, Beta with a
            // software version of v1 gives BETA - v1.
            switch (release)
            {
                case Globals.ReleaseSetting.Debug:
                    ver = "DEBUG - " + Manager.Preference.Data.SoftwareVersion;
                    break;
                case Globals.ReleaseSetting.Beta:
                    ver = "BETA - " + Manager.Preference.Data.SoftwareVersion;
                    break;
                case Globals.ReleaseSetting.Published:
                    ver = Manager.Preference.Data.SoftwareName + " - " + Manager.Preference.Data.SoftwareVersion;
                    break;
            }

            return ver;
        }

        public void SavePlayerPrefs()
        {
            SaveAllPrefs();
        }

        private void UpdateManagers()
        {
            // SetPrevious loads the word table and raises OnLanguageChanged, so listeners get the
            // stored language at startup.
            Manager.Language.SetPrevious(data.Language);
            Manager.Audio.SetMusicVolume(data.MenuMusicVolume);
            Manager.Audio.SetMenuFxVolume(data.MenuFxVolume);
        }

        private void LoadPrefs()
        {
            // Each key that is present is copied into data; if any key is missing, all keys are
            // rewritten from data, mixing stored values with defaults for the gaps. For example, a
            // stored Language with no MenuFx keeps the language and saves MenuFx as 0.6.
            bool valid = true;
            Manager.Debug.Display("Loading preferences", Globals.MessageType.Debug);

            if (PlayerPrefs.HasKey("Language") == true)
            {
                // Stored as the enum's integer value, so the order of Vernacular members must not
                // change.
                data.Language = (Globals.Vernacular)PlayerPrefs.GetInt("Language");
            }
            else
            {
                valid = false;
            }

            if (PlayerPrefs.HasKey("MenuMusic") == true)
            {
                data.MenuMusicVolume = PlayerPrefs.GetFloat("MenuMusic");
            }
            else
            {
                valid = false;
            }

            if (PlayerPrefs.HasKey("MenuFx") == true)
            {
                data.MenuFxVolume = PlayerPrefs.GetFloat("MenuFx");
            }
            else
            {
                valid = false;
            }

            if (valid == false)
            {
                SaveDefaultPrefs();
            }
        }

        private void SaveAllPrefs()
        {
            //Save the latest values
            data.Language = Manager.Language.CurrentLanguage;
            // Live values from the managers replace data first, so the saved values are the
            // settings the player currently has.
            data.MenuMusicVolume = Manager.Audio.MenuMusicVolume;
            data.MenuFxVolume = Manager.Audio.MenuFxVolume;

            Manager.Debug.Display("Saving preferences", Globals.MessageType.Debug);

            PlayerPrefs.SetInt("Version", data.Version);
            PlayerPrefs.SetInt("Language", (int)data.Language);

            PlayerPrefs.SetFloat("MenuMusic", data.MenuMusicVolume);
            PlayerPrefs.SetFloat("MenuFx", data.MenuFxVolume);

            PlayerPrefs.Save();
        }

        private void SaveDefaultPrefs()
        {
            // Writes whatever data holds, which after LoadPrefs can be loaded values rather than
            // the constructor defaults.
            Manager.Debug.Display("Saving default preferences", Globals.MessageType.Debug);

            PlayerPrefs.SetInt("Version", data.Version);
            PlayerPrefs.SetInt("Language", (int)data.Language);

            PlayerPrefs.SetFloat("MenuMusic", data.MenuMusicVolume);
            PlayerPrefs.SetFloat("MenuFx", data.MenuFxVolume);

            PlayerPrefs.Save();
        }

        private void UpgradePreferences()
        {
            Manager.Debug.Display("Preferences mismatch " + data.Version + ":" + dataVersion + " Upgrading...");

            // Reads the stored values, then saves them under the new version number.
            LoadPrefs();
            SaveDefaultPrefs();
        }
    }
}
