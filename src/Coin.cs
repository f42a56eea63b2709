using UnityEngine;

public class Coin : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Spins 300 degrees a second about local z, independent of frame rate.
        transform.Rotate(Vector3.forward * 300 * Time.deltaTime);
    }
}
