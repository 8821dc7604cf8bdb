using UnityEngine;

public class LoadingRot : MonoBehaviour {
	public bool Show;

	
	// Update is called once per frame
	void Update () {
		if (Show) {
			// Turns one degree clockwise per frame, so the speed follows the frame rate.
			transform.Rotate (0, 0, -1.0f);
		} else {
			transform.rotation = Quaternion.identity;
		}
	
	}
}
