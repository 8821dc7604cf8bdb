/*
 * On click, finds the CategoryBTN on its grandparent's first child and cancels that button's
 * queued download.
 */
using UnityEngine;
using UnityEngine.UI;

public class CancelImageDownload : MonoBehaviour {

	void Start () {
		GetComponent<Button>().onClick.AddListener(() => {CancelRequest();});
	}

	
	void CancelRequest () {
		transform.parent.parent.GetChild(0).GetComponent<CategoryBTN>().DisposeDownload();
	}
}
