// Stand-ins for two assets that can't be had here: the car-physics controller (only its engine switch
// and sideways steering) and the ad plug-in (an ad service, not rebuilt: no network).
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool engineRunning = true;
    public float steeringSpeed = 5f;

    public void KillOrStartEngine() => engineRunning = !engineRunning;

    // While the engine runs the Horizontal axis sets the sideways speed; the roll down the track is
    // whatever velocity the scene gave the car.
    void Update()
    {
        if (!engineRunning) return;
        var body = GetComponent<Rigidbody>();
        body.velocity = new Vector3(Input.GetAxis("Horizontal") * steeringSpeed, body.velocity.y, body.velocity.z);
    }
}

public class AdmobAd
{
    static readonly AdmobAd instance = new AdmobAd();
    public int interstitialsLoaded;

    public static AdmobAd Instance() => instance;

    public void LoadInterstitialAd()
    {
        interstitialsLoaded++;
        Debug.Log("Ad: interstitial loaded");
    }
}
