/*
 * Menu button bound to an XML node. A node that has children opens a new image list through
 * UI_Controller, and a node without children gets a tint. Update also mirrors download progress
 * that UI_Controller.DownloadQueue stores under the parent object's name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Xml;
using System;
using System.Collections.Generic;

public class ImageBTN : MonoBehaviour {
	private float timer;
	private GameObject LoadingBar;
	public int index;
	public XmlNode node;

	// Use this for initialization
	void Start () {
		GetComponent<Button>().onClick.AddListener(() => {Action();});
		timer = Time.time;
		LoadingBar = GameObject.Find ("ScriptController").GetComponent<UI_Controller> ().LoadingBar;
	}
	
	// Update is called once per frame
	void Update () {
		// timer is reset at the end, so this block runs about every 0.1 s.
		if(Time.time > timer + 0.1f){
		
			if(UI_Controller.DownloadQueue.ContainsKey(transform.parent.name)){	
				transform.parent.GetChild(2).gameObject.SetActive(true);
				transform.parent.GetChild(2).GetChild(0).GetComponent<LoadingRot>().Show = true;
				transform.parent.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount =  UI_Controller.DownloadQueue[transform.parent.name];

				
			}
			else{
				transform.parent.GetChild(2).gameObject.SetActive(false);
				transform.parent.GetChild(2).GetChild(0).GetComponent<LoadingRot>().Show = false;
				transform.parent.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount =  0;	
			}
		
            if(node.ChildNodes.Count == 0){
                transform.parent.GetChild(1).GetComponent<Image>().color = new Color(0, 0.74f, 0, 0.8f);
            }
		
			timer = Time.time;
		}

	}
	
	void Action () {
        // Leaf nodes do nothing on click. The list coroutine runs on this button.
        if (node.ChildNodes.Count > 0){
			StartCoroutine(GameObject.Find ("ScriptController").GetComponent<UI_Controller>().NewImageList(node));
		}

	}
	public void DisposeDownload(){
		UI_Controller.DownloadQueue.Remove(transform.parent.name);
	}
	/// <summary>
	/// Loads the asset bundle named after sceneItem and then the level of the same name. It fills
	/// sceneItem's child 1/0 with progress plus 0.1, so 0.5 shows as 0.6. Unload(false) frees the
	/// bundle but keeps the assets already loaded.
	/// </summary>
	public static IEnumerator LoadScene(GameObject sceneItem){
		WWW SceneLoader = new WWW("file:///" + Application.persistentDataPath + "/SceneAsset/" + sceneItem.name);
		yield return SceneLoader;
		if(SceneLoader.isDone && string.IsNullOrEmpty(SceneLoader.error)){
			print ("wtf");
			AssetBundle sceneBundle = SceneLoader.assetBundle;
			AsyncOperation operation = Application.LoadLevelAsync(sceneItem.name);
			while(!operation.isDone){
				yield return operation.isDone;
				Debug.Log("loading progress: " + operation.progress);
				sceneItem.transform.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = operation.progress +0.1f;
			}
			sceneBundle.Unload(false);
			
		}
	}
}
