/*
 * On click, finds the SceneBTN on its grandparent's first child and cancels that button's queued
 * download.
 */
using UnityEngine;
using UnityEngine.UI;

public class CancelSceneDownload : MonoBehaviour {

	void Start () {
		GetComponent<Button>().onClick.AddListener(() => {CancelRequest();});
	}

	
	void CancelRequest () {
		transform.parent.parent.GetChild(0).GetComponent<SceneBTN>().DisposeDownload();
	}
}
