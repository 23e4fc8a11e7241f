/*
 * Switches scenes by enum name, optionally through the MenuLoading scene. SetSceneAsync loads that
 * scene and remembers the real destination. The loading scene later calls LoadNextScene to start
 * the background load, and LoadingProgress reports its progress.
 */
using UnityEngine;
using System.Collections;

namespace Managers
{
    public class SceneManager : MonoBehaviour
    {
        private Globals.SceneNames nextSceneToLoad;
        private Globals.SceneNames currentScene;
        private AsyncOperation async = new AsyncOperation();

        public float LoadingProgress { get { return async.progress; } }

        public void SetScene(Globals.SceneNames scene)
        {
            currentScene = scene;

            string sceneName = scene.ToString();
            // Scenes are looked up by the enum member's text, so each build scene must be named
            // exactly like its SceneNames member.
            Application.LoadLevel(sceneName);
        }

        public void SetSceneAsync(Globals.SceneNames scene)
        {
            currentScene = Globals.SceneNames.MenuLoading;
            nextSceneToLoad = scene;

            //"MenuLoadingScene"
            Application.LoadLevel(Globals.SceneNames.MenuLoading.ToString());
        }

        public void LoadNextScene()
        {
            if (nextSceneToLoad == Globals.SceneNames.NotSet)
            {
                return;
            }
            else
            {
                StartCoroutine(LoadAsync(nextSceneToLoad.ToString()));
            }

            // Clearing nextSceneToLoad makes a second call return early instead of loading twice.
            currentScene = nextSceneToLoad;
            nextSceneToLoad = Globals.SceneNames.NotSet;
        }

        public void AddScene(Globals.SceneNames scene)
        {
            // Additive loads leave currentScene unchanged, so RestartScene reloads only the base
            // scene.
            Application.LoadLevelAdditive(scene.ToString());
        }

        public void RestartScene()
        {
            if (currentScene != Globals.SceneNames.NotSet)
            {
                SetScene(currentScene);
            }
        }

        private IEnumerator LoadAsync(string scene)
        {
            async = Application.LoadLevelAsync(scene);
            yield return async;
        }
    }
}
