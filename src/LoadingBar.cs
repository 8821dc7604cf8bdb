using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour {
	public bool  Show;

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
		if (Show) {
			// The fill sweeps from 0 to 1 each second, then restarts.
			GetComponent<Image>().fillAmount = Mathf.Repeat(Time.time, 1);
		} else {
			
			GetComponent<Image>().fillAmount = 0;
		}

	}

}
