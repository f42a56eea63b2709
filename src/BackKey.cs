/*
 * Pressing Escape once resets the shared race values in Globals, shows the loading panel and
 * starts loading the ConeRace scene asynchronously, so the panel stays up until the new scene
 * replaces this one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackKey : MonoBehaviour
{

    public GameObject LoadingPanel;
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Globals.RaceStarted = 0;
            Globals.LapDone = 0;
            Globals.Lap = 0;
            Globals.MarkersHit = 0;
            Globals.NextMarker = 1;
            Globals.WrongWay = 0;
            Globals.WrongWayCounter = 0;
            Globals.LastWrongWay = 0;
            Globals.UpdateLastLap = 0;
            Globals.WrongWayCorrected = 0;
            Globals.NumOfMarkers = 0;
            LoadingPanel.SetActive(true);
            SceneManager.LoadSceneAsync("ConeRace");
        }
        
    }
}
