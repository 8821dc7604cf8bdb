/*
 * A click hands LatLong, as the query of a map search address, to Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPS : MonoBehaviour {
	public string LatLong;

	// Use this for initialization
	void Start (){
		GetComponent<Button>().onClick.AddListener(() => {GoMap();});
	}



	void GoMap () {

		Application.OpenURL("http://maps.google.com/maps?q=" + LatLong);
	}
}
