using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Spawns the Hippy prefab at this object on its first tree hit; Once blocks any later spawns.
/// </summary>
public class CheckForCones : MonoBehaviour
{
    public GameObject Hippy;
    int Once;

    void OnCollisionEnter(Collision Car)
    {
        Debug.Log(Car.gameObject.tag);
        if (Car.gameObject.CompareTag("Tree") && Once == 0)
        {
            Once = 1;
            Globals.GameOver = 1;
            Instantiate(Hippy, gameObject.transform.position, transform.rotation);


        }
    }
}
