/*
 * Button for one scene bundle stored under SceneAsset by SceneName. If the file is present, a
 * click loads it. Otherwise the click queues a download through UI_Controller.Downloader when
 * online, or shows an offline panel. Update shows progress from UI_Controller.DownloadQueue and
 * tints sibling 1 once the file exists, and DisposeDownload removes the queue key.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class SceneBTN : MonoBehaviour {
	public string SceneName;
	public Vector3 pos;
	public Vector3 rot;
	private float timer;
	private GameObject LoadingBar;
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
	
			if(UI_Controller.DownloadQueue.ContainsKey(SceneName)){	
				transform.parent.GetChild(2).gameObject.SetActive(true);
				transform.parent.GetChild(2).GetChild(0).GetComponent<LoadingRot>().Show = true;
				transform.parent.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount =  UI_Controller.DownloadQueue[SceneName];

				
			}
			else{
				transform.parent.GetChild(2).gameObject.SetActive(false);
				transform.parent.GetChild(2).GetChild(0).GetComponent<LoadingRot>().Show = false;
				transform.parent.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount =  0;	
			}
			if( File.Exists(Application.persistentDataPath + "/SceneAsset/" + SceneName))
            {
                transform.parent.GetChild(1).GetComponent<Image>().color = new Color(0, 0.74f, 0, 0.8f);
            }

            timer = Time.time;
		}

	}


    void Action() {
        print (SceneName);
		if( File.Exists(Application.persistentDataPath + "/SceneAsset/" + SceneName)){
			
			
			print ("yes there is. You can Play it");
			LoadingBar.SetActive(true);
			LoadingBar.transform.GetChild(1).GetComponent<LoadingBar>().Show = true;
			// pos, rot and SceneName are left in static UI_Controller fields, which outlive the
			// menu being replaced.
			UI_Controller.pos = pos;
			UI_Controller.rot = rot;
			UI_Controller.SceneName = this.SceneName;
			// The level replaces this menu and its coroutines; the load runs on an object that stays,
			// so the bundle is unloaded after.
			GameObject sceneLoader = new GameObject("SceneLoader");
			DontDestroyOnLoad(sceneLoader);
			// GlobalVar serves only as a host MonoBehaviour; the static LoadScene needs nothing
			// from this button.
			sceneLoader.AddComponent<GlobalVar>().StartCoroutine(LoadScene(SceneName));
			
		}
		else{
			if(Application.internetReachability != NetworkReachability.NotReachable){
				
				
				print ("must be download");
				// Adding the key first makes the next Update show the ring and blocks a second
				// download of the same scene.
				if(!UI_Controller.DownloadQueue.ContainsKey(SceneName)){
					UI_Controller.DownloadQueue.Add(SceneName , 0);
					StartCoroutine(GameObject.Find("ScriptController").GetComponent<UI_Controller>().Downloader(UI_Controller.Base_URL+"AndroidAsset/" + SceneName, Application.persistentDataPath + "/SceneAsset/" + SceneName));
					
				}
			}
			else{
				
				// Offline and not cached: activates the fourth child of the UI object.
				GameObject.Find ("UI").transform.GetChild(3).gameObject.SetActive(true);
			}
			
		}
	}
    public void DisposeDownload() {
        UI_Controller.DownloadQueue.Remove(SceneName);
    }
    /// <summary>
    /// Same load as ImageBTN.LoadScene but with no progress fill. Unload(false) drops the bundle
    /// once the level has loaded and keeps its loaded assets.
    /// </summary>
    public static IEnumerator LoadScene(string sceneName) {
        WWW SceneLoader = new WWW("file:///" + Application.persistentDataPath + "/SceneAsset/" + sceneName);
        yield return SceneLoader;
        if (SceneLoader.isDone && string.IsNullOrEmpty(SceneLoader.error)) {
            print("wtf");
            AssetBundle sceneBundle = SceneLoader.assetBundle;
            AsyncOperation operation = Application.LoadLevelAsync(sceneName);
            while (!operation.isDone) {
                yield return operation.isDone;
                Debug.Log("loading progress: " + operation.progress);
            }
            sceneBundle.Unload(false);

        }
    }


}
