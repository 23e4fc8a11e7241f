/*
 * Start-menu script that keeps the screen awake. Return or Escape switches to MenuEnd, whose
 * script quits the application. The start button plays a sound and loads FishSchooling through the
 * loading screen.
 */
using UnityEngine;
using UnityEngine.UI;

using Managers;

public class UIMenuStart : MonoBehaviour
{
    [SerializeField]
    private Button buttonStart;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) == true || Input.GetKeyDown(KeyCode.Escape) == true)
        {
            Manager.Scene.SetScene(Globals.SceneNames.MenuEnd);
        }
    }

    public void OnClick(Button button)
    {
        if (button == buttonStart)
        {
            Manager.Audio.PlayMenuChange();
            Manager.Scene.SetSceneAsync(Globals.SceneNames.FishSchooling);
        }
    }
}
