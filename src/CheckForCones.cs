/*
 * On its first collision with a Tree, sets Globals.GameOver and spawns the Hippy prefab at this
 * object's position and rotation; every collision's tag is logged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckForCones : MonoBehaviour
{
    public GameObject Hippy;
    int Once;

    void OnCollisionEnter(Collision col)
    {
        Debug.Log(col.gameObject.tag);
        if (col.gameObject.CompareTag("Tree") && Once == 0)
        {
            Once = 1;
            Globals.GameOver = 1;
            Instantiate(Hippy, gameObject.transform.position, transform.rotation);


        }
    }
}
