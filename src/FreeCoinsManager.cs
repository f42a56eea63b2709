/*
 * Shows or hides the assigned free-coins panel by toggling its active state.
 */
using UnityEngine;

public class FreeCoinsManager : MonoBehaviour {

	public GameObject FreeCoinsPanel;

	public void OpenFreeCoinsPanel()
	{
		FreeCoinsPanel.SetActive (true);
	}


	public void CloseFreeCoinsPanel()
	{
		FreeCoinsPanel.SetActive (false);
	}
}
