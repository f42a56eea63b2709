/*
 * Poses the driver's steering animation from the keyboard axis and the touch flags, tracks the
 * car's lowest z velocity, and handles crashes and coin pickups. A first collision with a Tree
 * swaps to the crash camera, sets Globals.GameOver, stops the car, moves the crash dummy to
 * spawnPoint, launches it through ForceExplode and calls FailyManager.GameOver on the GameManager
 * object. Coin triggers spawn a particle effect, remove the coin and tell FailyManager to count
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarScript : MonoBehaviour
{
    public GameObject hippyCrashDummy;
    public GameObject hippyDriver;
    public GameObject mainCamera;
    public GameObject hippyCam;
    public GameObject coinParticlePrefab;
    public Transform spawnPoint;
    public Transform explodePoint;
    public float vehicleVelocity;
    public float currentVelocity;
    private bool spawned;
    Rigidbody rb;
    public Animator anim;
    RCCCarControllerV2 carController;
    public float radius = 2.0f;
    public float power = 20f;
    public GameObject gameManager;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager");
        carController = GetComponent<RCCCarControllerV2>();
        hippyCrashDummy = GameObject.Find("HippyCrashDummy");
    }

    // Update is called once per frame
    void Update()
    {

        vehicleVelocity = GetComponent<Rigidbody>().velocity.z;
        

        // currentVelocity only ever falls: starting at 0, frames with z velocity -5, then -12,
        // then -8 leave it at -12, and ForceExplode scales its impulse by that value.
        if (currentVelocity > vehicleVelocity)
        {
            currentVelocity = vehicleVelocity;
        }

        if (Input.GetAxis("Horizontal")<0)
        {
            anim.SetBool("Left", true);
            anim.SetBool("Right", false);
        } else if (Input.GetAxis("Horizontal") > 0)
        {
            anim.SetBool("Right", true);
            anim.SetBool("Left", false);
        } else if (Input.GetAxis("Horizontal") == 0)
        {
            anim.SetBool("Left", false);
            anim.SetBool("Right", false);
        }


       // Touch buttons run after keyboard input; while neither is held the keyboard's pose stands.
       if (Globals.TurnLeftArm == 1 && Globals.TurnRightArm == 0)
        {
            anim.SetBool("Left", true);
            anim.SetBool("Right", false);
        }
       if (Globals.TurnRightArm == 1 && Globals.TurnLeftArm == 0)
        {
            anim.SetBool("Right", true);
            anim.SetBool("Left", false);
        }
    }

    void OnCollisionEnter(Collision col)
    {


        // spawned makes the crash sequence run once, even if the car keeps touching trees.
        if (col.gameObject.CompareTag("Tree") && !spawned)
        {
            // The crash camera is detached from its parent and enabled, while mainCamera is
            // destroyed rather than disabled.
            hippyCam.transform.parent = null;
            Destroy(mainCamera);
            hippyCam.SetActive(true);
            spawned = true;
            Globals.GameOver = 1;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<RCCCarControllerV2>().KillOrStartEngine();
            hippyDriver.SetActive(false);
            // The dummy must be at spawnPoint before ForceExplode looks for ragdoll colliders
            // around explodePoint.
            hippyCrashDummy.transform.position = spawnPoint.transform.position;
            StartCoroutine(ForceExplode());
            gameManager.GetComponent<FailyManager>().GameOver();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Coin"))
        {
            Instantiate(coinParticlePrefab, col.transform.position, col.transform.rotation);
            // Destroy takes effect at the end of the frame, so the coin's transform can still be
            // read in the AddCoin call below.
            Destroy(col.gameObject);
            gameManager.GetComponent<FailyManager>().AddCoin(col.gameObject.transform);
        }
    }

    IEnumerator ForceExplode()
    {

        // The short wait gives physics a step to see the dummy at its new position before the
        // overlap query.
        yield return new WaitForSeconds(.01f);

        Vector3 explosionPos = explodePoint.transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.transform.CompareTag("CharacterRagdoll") && hit.transform.GetComponent<Rigidbody>())
            {
                rb = hit.transform.GetComponent<Rigidbody>();
                // The impulse is power times the negated lowest velocity: with power 20 and
                // currentVelocity -15, each ragdoll part gets 300 at explodePoint, falling off
                // over radius 2 with no upward lift; a currentVelocity of 0 gives no push.
                rb.AddExplosionForce(power * -currentVelocity, explosionPos, radius, 0.0f, ForceMode.Impulse);
            }
        }
    }
}
