using UnityEngine;

/// <summary>
/// Opening this scene quits the application; in the editor Quit does nothing.
/// </summary>
public class UIMenuEnd : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Application.Quit ();
	}
}
