using UnityEngine;

public class simpleRotate : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// 50 degrees per second about the local up axis, whatever the frame rate.
		transform.Rotate (Vector3.up * Time.deltaTime * 50);
	}
}
