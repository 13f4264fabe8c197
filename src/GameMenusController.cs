using UnityEngine;

/// <summary>
/// Holds the in-game controls and the menus shown when a level or the whole game is finished.
/// </summary>
public class GameMenusController : MonoBehaviour {
	public GameObject[] mainGUI;
	public GameObject levelFinishedMenu;
	public GameObject gameFinishedMenu;

	public void HideMainGUI ()
	{
		foreach (GameObject control in mainGUI) {
			control.SetActive (false);
		}
	}
}
