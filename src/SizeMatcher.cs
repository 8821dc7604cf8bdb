using UnityEngine;

public class SizeMatcher : MonoBehaviour {
	
	private float SW;
	private float SH;
	private Vector2 VideoSize;
	// Use this for initialization
	void Start () {
		
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
