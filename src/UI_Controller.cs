using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// The menu's controller, on the object "ScriptController". Its statics are shared by every menu
/// item and keep their values across scene loads, so they also carry the menu's and the launcher's
/// choices into the tour scene.
/// </summary>
public class UI_Controller : MonoBehaviour {
	/// <summary>Each download in progress, keyed by its item, with its progress from 0 to 1.</summary>
	public static Dictionary<string, float> DownloadQueue = new Dictionary<string, float>();
	public static string Base_URL = "http://content.example/VI/";
	public static Vector3 pos;
	public static Vector3 rot;
	public static string SceneName;
	public static string language;
	public static bool VR_AR_Mode;
	public static bool AnimMode;

	public GameObject LoadingBar;
	public AudioSource Music;
	public Transform ImageList;
	public GameObject ImageItem;

	void Start () {
		foreach (string folder in new string[] {"/ImageGallery/Picture", "/VideoGallery/Video", "/SceneAsset"}) {
			if (!Directory.Exists(Application.persistentDataPath + folder)) {
				Directory.CreateDirectory(Application.persistentDataPath + folder);
			}
		}
	}

	public static void SetAutoRotate(){
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	public void MusicController(bool play){
		if (play) {
			Music.Play();
		} else {
			Music.Pause();
		}
	}

	/// <summary>
	/// Progress goes into DownloadQueue under the stored file's name; the download stops when that
	/// entry leaves the queue.
	/// </summary>
	public IEnumerator Downloader(string URL, string StoreAddress){
		string key = Path.GetFileName(StoreAddress);
		WWW Download = new WWW(URL);
		while(!Download.isDone && string.IsNullOrEmpty(Download.error)){
			if(DownloadQueue.ContainsKey(key)){
				DownloadQueue[key] = Download.progress;
			}
			else{
				Download.Dispose();
			}
			yield return null;
		}
		if(Download.isDone && string.IsNullOrEmpty(Download.error)){
			File.WriteAllBytes(StoreAddress, Download.bytes);
		}
		else{
			print(Download.error);
		}
		DownloadQueue.Remove(key);
	}

	/// <summary>
	/// Fills the image list with one item a frame, one for each child of node, named by its
	/// ImageName attribute.
	/// </summary>
	public IEnumerator NewImageList(XmlNode node){
		for (int i = ImageList.childCount - 1; i >= 0; i--) {
			Destroy(ImageList.GetChild(i).gameObject);
		}
		foreach (XmlNode child in node.ChildNodes) {
			GameObject item = Instantiate(ImageItem, ImageList.position, ImageList.rotation);
			item.transform.SetParent(ImageList);
			item.transform.GetChild(0).GetComponent<CategoryBTN>().ImageName = child.Attributes["ImageName"].Value;
			yield return null;
		}
	}
}
