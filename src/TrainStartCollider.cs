/*
 * When the car's root enters this trigger, sets startTrain on each listed vehicle's MoveTrain
 * component.
 */
using UnityEngine;

public class TrainStartCollider : MonoBehaviour {

	public GameObject[] vehicleToStart;

	void OnTriggerEnter(Collider col)
	{
		if(col.transform.root.CompareTag("TheCar"))
		{
			foreach(GameObject vehicle in vehicleToStart)
			{
				vehicle.GetComponent<MoveTrain>().startTrain = true;
			}
		}
	}
}
