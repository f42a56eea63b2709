/*
 * When Globals.SpawnNew is set, spawns one random section at this spawner, moves the spawner on,
 * and clears the flag after 0.3 seconds.
 */
using UnityEngine;
using System.Collections;

public class SpawnSections : MonoBehaviour {

public GameObject[] Sections;
int Once;
GameObject NewSectionPart;
public int NoOfSections = 1;

void Update ()
{
	if(Globals.SpawnNew == 1 && Once == 0)
	{
		Once = 1;
		// Integer Random.Range excludes its maximum, so only Sections[0] to
		// Sections[NoOfSections-1] can spawn.
		NewSectionPart = Instantiate(Sections[Random.Range (0, NoOfSections)], gameObject.transform.position, gameObject.transform.rotation);
		float yPos = (transform.position.y - 94.8f);
		float zPos = (transform.position.z - 748f);
		gameObject.transform.position = new Vector3 (0, yPos, zPos);
		StartCoroutine (Reset ());
	}
}

IEnumerator Reset()
{
	yield return new WaitForSeconds (0.3f);
	Once = 0;
	Globals.SpawnNew = 0;
}

}
