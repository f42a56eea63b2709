/*
 * Moves its object each frame in local space at speed units per second once startTrain is set or
 * startOnWake is on; Where picks the axis and Direction the sign. Any other string in either field
 * leaves it still.
 */
using UnityEngine;

public class MoveTrain : MonoBehaviour
{

    public bool startTrain;
    public bool startOnWake;
    public int speed = 10;
    public string Direction = "Left";
    public string Where = "up";

    // Start is called before the first frame update
    void Start()
    {
        // Clears any inspector value, so the object waits for another script to set startTrain
        // unless startOnWake is on.
        startTrain = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (startTrain || startOnWake)
        {
            // Along the up axis, both directions translate toward local down.
            if (Where == "up")
            {
        if (Direction == "Left")
            {
                
                transform.Translate(-Vector3.up * speed * Time.deltaTime);

            }
        if (Direction == "Right")
            {
                transform.Translate(-Vector3.up * speed * Time.deltaTime);
        }
            }

            if (Where == "forward")
            {
                if (Direction == "Left")
                {

                    transform.Translate(Vector3.forward * speed * Time.deltaTime);

                }
                if (Direction == "Right")
                {
                    transform.Translate(-Vector3.forward * speed * Time.deltaTime);
                }
            }
        }
    }
}
