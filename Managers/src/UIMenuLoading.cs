/*
 * Loading-screen script: on Start it begins the queued background load and shows the translated
 * label, then copies load progress to the slider every physics step.
 */
using UnityEngine;
using UnityEngine.UI;

using Managers;

public class UIMenuLoading : MonoBehaviour
{
    [SerializeField]
    private Slider progress;
    [SerializeField]
    private Text labelLoading;


    void Start()
    {
        Manager.Scene.LoadNextScene();
        labelLoading.text = Manager.Language.GetString("labelLoading");
    }

    void FixedUpdate()
    {
        progress.value = Manager.Scene.LoadingProgress;
    }
}
