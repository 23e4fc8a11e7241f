/*
 * Holds default preference values plus read-only build information. Only the language and the two
 * menu volumes have setters, and PreferenceManager overwrites them from PlayerPrefs.
 */
using UnityEngine;

namespace Managers
{
    [System.Serializable]
    public class PreferenceData
    {
        //DATA
        private int _version;
        private bool _requiresInternetConnection;
        private Globals.Vernacular _language;

        //AUDIO SETTINGS
        private float _menuMusicVolume;
        private float _menuFxVolume;

        //SOFTWARE DATA
        private string _softwareName;
        private string _softwareVersion;
        private string _softwareAuthor;

        public int Version { get { return _version; } }
        public bool RequiresInternetConnection { get { return _requiresInternetConnection; } }
        public Globals.Vernacular Language { get { return _language; } set { _language = value; } }

        public float MenuMusicVolume { get { return _menuMusicVolume; } set { _menuMusicVolume = value; } }
        public float MenuFxVolume { get { return _menuFxVolume; } set { _menuFxVolume = value; } }

        public string SoftwareName { get { return _softwareName; } }
        public string SoftwareVersion { get { return _softwareVersion; } }
        public string SoftwareAuthor { get { return _softwareAuthor; } }

        public PreferenceData()
        {
            // Compared with the stored Version key at startup; changing this number sends
            // PreferenceManager down its upgrade path on the next launch.
            _version = 1;
            _requiresInternetConnection = false;
            _language = Globals.Vernacular.English;

            // Kept when PlayerPrefs has no stored value for a key, and written out by the default
            // save.
            _menuMusicVolume = 0.5f;
            _menuFxVolume = 0.6f;

            _softwareName = "Pirates Island VR";
            _softwareVersion = "v0.5";
            _softwareAuthor = "Brightwave Games";
        }
    }
}
