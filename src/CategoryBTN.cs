/*
 * Gallery button for one picture: a click either shows the cached JPEG in the flat view or, when
 * online, downloads it into the cache. UI_Controller.DownloadQueue, keyed by ImageName, links the
 * three methods. Request writes progress into it, Update reads it to drive the sibling progress
 * ring, and DisposeDownload removes the key, which the download loop treats as a cancel.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class CategoryBTN : MonoBehaviour {
	public string ImageName;
	private float lastTime;
	public GameObject FlatView;
	// Use this for initialization
	void Start () {
		GetComponent<Button>().onClick.AddListener(() => {CallRequest();});
		lastTime =  Time.time;
		FlatView = GameObject.Find("UI/ImageFlatView");
	}
	
	// Update is called once per frame
	void Update () {
		// lastTime is set only in Start, so once 0.2 s have passed this block runs every frame.
		if(Time.time > lastTime + 0.2f){
			if(File.Exists(Application.persistentDataPath + "/ImageGallery/Picture/" + ImageName + ".jpg")){
				transform.parent.GetChild(3).gameObject.SetActive(true);
				GetComponent<Image>().color = new Color(1,1,1,1);
			}
			else{
				transform.parent.GetChild(0).GetComponent<Image>().color = new Color(1,1,1,0.5f);
			}
			
			if(UI_Controller.DownloadQueue.ContainsKey(ImageName)){
				transform.parent.GetChild(1).gameObject.SetActive(true);
				transform.parent.GetChild(1).GetChild(0).GetComponent<LoadingRot>().Show = true;
				transform.parent.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount =  UI_Controller.DownloadQueue[ImageName];
				
			}
			else{
				transform.parent.GetChild(1).GetChild(0).GetComponent<LoadingRot>().Show = false;
				transform.parent.GetChild(1).gameObject.SetActive(false);
			}
			
		}
	}
	
	public void CallRequest(){
		print ("StartCalling");
		StartCoroutine(Request());
	}
	IEnumerator Request(){
		print ("finding file");
		if(File.Exists(Application.persistentDataPath + "/ImageGallery/Picture/" + ImageName + ".jpg")){
			print ("file exists");
			WWW ReadFile = new WWW("file:///" + Application.persistentDataPath + "/ImageGallery/Picture/" + ImageName + ".jpg");
			yield return ReadFile;
			if(ReadFile.isDone){
				print ("Ready");
               
				UI_Controller.SetAutoRotate();
                // Puts the flat view at the anchored origin and shifts the ancestor five levels up
                // to the right by its own width.
                FlatView.GetComponent<RectTransform>().anchoredPosition = new Vector2(0 ,0);
                transform.parent.parent.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(transform.parent.parent.parent.parent.parent.GetComponent<RectTransform>().rect.width, 0);
                FlatView.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(ReadFile.texture, new Rect(0, 0, 
                                                                                                 ReadFile.texture.width , ReadFile.texture.height), new Vector2(0.5f, 0.5f));
				
			}
			
		}
		else{
			// Names that are already queued are skipped, so a second click does not start a
			// parallel download of the same file.
			if(Application.internetReachability != NetworkReachability.NotReachable && !UI_Controller.DownloadQueue.ContainsKey(ImageName)){
				
				UI_Controller.DownloadQueue.Add(ImageName , 0);
				print ("file is not exists");
				WWW DownloadFile = new WWW(UI_Controller.Base_URL + "ImageGallery/Picture/"+ ImageName + ".jpg");
				
				// The loop ends on completion, an error or lost network. A missing key means
				// DisposeDownload was called, so the request is disposed.
				while(!DownloadFile.isDone && string.IsNullOrEmpty(DownloadFile.error) && Application.internetReachability != NetworkReachability.NotReachable){
					if(UI_Controller.DownloadQueue.ContainsKey(ImageName)){
						UI_Controller.DownloadQueue[ImageName] = DownloadFile.progress;
					}
					else{
						DownloadFile.Dispose();
					}
					yield return null;
				}
				
				// The key is removed on both paths so Update hides the ring. A failed or cancelled
				// download writes nothing, and the button can try again.
				if(DownloadFile.isDone && string.IsNullOrEmpty(DownloadFile.error)){
					
					File.WriteAllBytes(Application.persistentDataPath + "/ImageGallery/Picture/" + ImageName + ".jpg" , DownloadFile.bytes);
					print ("Save");
					UI_Controller.DownloadQueue.Remove(ImageName);
					
				}
				
				else{
					
					print (DownloadFile.error);
					UI_Controller.DownloadQueue.Remove(ImageName);
				}
			}
			
		}
	}
	
	public void DisposeDownload(){
		UI_Controller.DownloadQueue.Remove(ImageName);
	}

}
