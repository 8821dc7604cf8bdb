using UnityEngine;

public class TargetSocle : MonoBehaviour {

	/// <summary>
	/// Static and shared, so the last TargetSocle to Start sets it; Target and TargetMSP read it
	/// every frame.
	/// </summary>
	public static GameObject target;
	private int hit=0;

	// Use this for initialization
	void Start () {

		target = GameObject.FindWithTag ("Player"); }

	// Update is called once per frame
	void Update () {

		transform.LookAt (target.transform);
		// Keeps only yaw so the base turns about the vertical axis.
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	}


}
