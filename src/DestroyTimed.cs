/*
 * Destroys its own object destroyTime seconds after it starts.
 */
using UnityEngine;

public class DestroyTimed : MonoBehaviour
{
    public int destroyTime;

    void Start()
    {
        Destroy(gameObject, destroyTime);
    }
}
