/*
 * Sets Globals.SpawnNew when an object whose root is tagged TheCar enters this trigger.
 */
using UnityEngine;

public class SpawnChecker : MonoBehaviour {

void OnTriggerEnter (Collider col)
{
	if(col.transform.root.CompareTag("TheCar"))
	{
		Globals.SpawnNew = 1;
	}
}

}
