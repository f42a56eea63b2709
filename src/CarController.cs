/*
 * Finds the vehicle by tag at start, replacing any inspector value, and lets a UI button switch
 * between the main and bumper cameras by toggling Cams between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;



public class CarController : MonoBehaviour
{
    public bool UseMobile;

    public GameObject Vehicle;
    public Text KPH;
    public float speed;
    public Camera MainCam;
    public Camera BumperCam;
    public int Cams;
    public GameObject UIDrivingControls;
    public bool UseDash = true;

    // Use this for initialization
    void Start()
    {

        Vehicle = GameObject.FindGameObjectWithTag("Vehicle");



    }

    /// <summary>
    /// Exactly one camera is enabled after each call; if Cams holds any value other than 0 or 1,
    /// nothing changes.
    /// </summary>
    public void CamButton()
    {
        if (Cams == 0)
        {
            MainCam.enabled = false;
            BumperCam.enabled = true;
            Cams = 1;
        }
        else if (Cams == 1)
        {
            MainCam.enabled = true;
            BumperCam.enabled = false;
            Cams = 0;
        }
    }



}
