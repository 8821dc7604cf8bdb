using UnityEngine;

public class ElevatorPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// The "Elevator" tag must be defined in the project, or assigning it fails.
		transform.tag = "Elevator";
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
