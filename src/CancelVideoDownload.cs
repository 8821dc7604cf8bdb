/*
 * On click, finds the CategoryVideoBTN on its grandparent's first child and cancels that button's
 * queued download.
 */
using UnityEngine;
using UnityEngine.UI;

public class CancelVideoDownload : MonoBehaviour {
	void Start () {
		GetComponent<Button>().onClick.AddListener(() => {CancelRequest();});
	}
	
	
	void CancelRequest () {
		transform.parent.parent.GetChild(0).GetComponent<CategoryVideoBTN>().DisposeDownload();
	}
}
