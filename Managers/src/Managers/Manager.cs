/*
 * Static access point to the five sub-managers found in this object's children during Awake. The
 * object is then kept across scene loads, so the same managers serve every scene. Other scripts
 * reach them as Manager.Debug, Manager.Scene and so on.
 */
using UnityEngine;

namespace Managers
{
    public class Manager : MonoBehaviour
    {
        private static DebugManager _debugManager;
        private static PreferenceManager _preferenceManager;
        private static SceneManager _sceneManager;
        private static AudioManager _audioManager;
        private static LanguageManager _languageManager;

        public static DebugManager Debug { get { return _debugManager; } }
        public static PreferenceManager Preference { get { return _preferenceManager; } }
        public static SceneManager Scene { get { return _sceneManager; } }
        public static AudioManager Audio { get { return _audioManager; } }
        public static LanguageManager Language { get { return _languageManager; } }


        void Awake()
        {
            _debugManager = GetComponentInChildren<DebugManager>();
            // Unity's object-to-bool comparison treats a missing or destroyed component as false.
            if (_debugManager == false)
            {
                UnityEngine.Debug.Log("Couldn't find the DebugManager!");
            }

            _preferenceManager = gameObject.GetComponentInChildren<PreferenceManager>();
            _sceneManager = gameObject.GetComponentInChildren<SceneManager>();
            _audioManager = gameObject.GetComponentInChildren<AudioManager>();
            _languageManager = gameObject.GetComponentInChildren<LanguageManager>();

            if (_preferenceManager == false || _sceneManager == false || _audioManager == false || _languageManager == false)
			{
				// The debug manager reads Preference, so without either the message goes to the console.
				if (_debugManager == false || _preferenceManager == false)
				{
					UnityEngine.Debug.Log("Couldn't find one of the Managers...");
				}
				else
				{
					Manager.Debug.Display("Couldn't find one of the Managers...", Globals.MessageType.Error);
				}
			}

			// Keeps this object, and every child manager with it, alive when Application.LoadLevel
			// replaces the scene.
			DontDestroyOnLoad(gameObject);
        }
    }
}
