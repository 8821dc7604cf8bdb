/*
 * Fetches a remote billboard list when online, downloads any link and image files it names that
 * are not yet on disk, saves the list, and then loads the saved copy into the URL and Pic arrays.
 * Start launches DownloadData and LoadData together. LoadData polls FinishState every 0.1 s and
 * goes on only after DownloadData's finally sets it, so an offline or failed pass still shows the
 * copy saved earlier. After loading, GetInfo is called on the BillAttribe of every child
 * transform.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using UnityEngine.UI;

public class BillBoard : MonoBehaviour {

	public XmlDocument Xmldoc;
	public XmlNode node;
	/// <summary>
	/// Filled by LoadData with one slot per list entry; a slot stays null when its file cannot be
	/// read.
	/// </summary>
	public Texture2D[] Pic;
	public string[] URL;
	public bool FinishState;
	// Use this for initialization
	void Start () {

		if (!Directory.Exists(Application.persistentDataPath + "/BillBoard")){
			Directory.CreateDirectory(Application.persistentDataPath + "/BillBoard");
			Directory.CreateDirectory(Application.persistentDataPath + "/BillBoard/Pic");
			Directory.CreateDirectory(Application.persistentDataPath + "/BillBoard/Link");
		}
		if (!Directory.Exists(Application.persistentDataPath + "/Xml")) {
			Directory.CreateDirectory(Application.persistentDataPath + "/Xml");
		}
		// Order matters: DownloadData runs up to its first yield right here and clears FinishState
		// before LoadData first checks it. With no network, DownloadData reaches its finally at
		// once, so LoadData goes on without waiting.
		StartCoroutine(DownloadData());
		StartCoroutine(LoadData());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator DownloadData(){
		FinishState = false;
		try {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				WWW XmlURL = new WWW ("http://content.example/VI/Adv/BillBoard/BillBoard.xml");

				yield return XmlURL;
				if (XmlURL.isDone && string.IsNullOrEmpty (XmlURL.error)) {
					Xmldoc = new XmlDocument ();
					Xmldoc.LoadXml (XmlURL.text);
					node = Xmldoc.FirstChild;

					for (int i = 0; i < node.ChildNodes.Count; i++) {
						// Names are trimmed and must resolve inside the Link folder; a name that
						// resolves elsewhere gives null and is skipped. Missing files are fetched
						// one at a time.
						string linkPath = PathInside(Application.persistentDataPath + "/BillBoard/Link", node.ChildNodes[i].Attributes["UrlFileName"].Value.Trim());
						if (linkPath != null && !File.Exists (linkPath)) {
							yield return StartCoroutine(DownloadFile("http://content.example/VI/Adv/BillBoard/" + node.ChildNodes[i].Attributes["UrlFileName"].Value,linkPath));

						}
						string picPath = PathInside(Application.persistentDataPath + "/BillBoard/Pic", node.ChildNodes[i].Attributes["ImageFileName"].Value.Trim());
						if (picPath != null && !File.Exists (picPath)) {
							yield return StartCoroutine(DownloadFile("http://content.example/VI/Adv/BillBoard/" + node.ChildNodes[i].Attributes["ImageFileName"].Value,picPath));
						}

					}
					// Saves into the /Xml folder that Start creates, which LoadData reads. This
					// runs only after every missing file has been tried.
					Xmldoc.Save (GlobalVar.XmlFilesAddress + "/BillBoard.xml");
			

				}

			} 
		}
		finally {
			// A reply that is not a valid list ends the pass too, so LoadData shows the saved copy.
			FinishState = true;
		}
	}
	IEnumerator LoadData(){
		while (FinishState == false) {
			yield return new WaitForSeconds (0.1f);
		}
		if(File.Exists(GlobalVar.XmlFilesAddress + "/BillBoard.xml")){
			WWW XmlLoader = new WWW("file:///" + GlobalVar.XmlFilesAddress + "/BillBoard.xml");
			yield return XmlLoader;
			
			if(XmlLoader.isDone){
				Xmldoc = new XmlDocument();
				Xmldoc.LoadXml(XmlLoader.text);
				node = Xmldoc.FirstChild;
				// Index i in Pic, URL and the saved list all refer to the same entry.
				Pic = new Texture2D[node.ChildNodes.Count];
				URL = new string[node.ChildNodes.Count];
				for (int i = 0; i < node.ChildNodes.Count; i++) {
					
					WWW href = new WWW ("file:///" + Application.persistentDataPath + "/BillBoard/Link/" + node.ChildNodes [i].Attributes ["UrlFileName"].Value.Trim());
					yield return href;
					// The image is tried only when the link file could be read; otherwise both
					// slots for this entry stay null.
					if (href.isDone && string.IsNullOrEmpty (href.error)) {
						
						URL [i] = href.text;
						WWW Picture = new WWW ("file:///" + Application.persistentDataPath + "/BillBoard/Pic/" + node.ChildNodes [i].Attributes ["ImageFileName"].Value.Trim());
						yield return Picture;
						if (Picture.isDone && string.IsNullOrEmpty (Picture.error)) {
							
							Pic [i] = Picture.texture;
						}

					}


				}
				for(int a = 0; a < this.transform.childCount; a++){
					this.transform.GetChild(a).GetComponent<BillAttribe>().GetInfo();
				}

			}
			
		}

	}
	/// <summary>
	/// Returns the full path of name under baseFolder, or null if it would land outside it. The
	/// base gets exactly one trailing separator, so a sibling folder such as Link2 cannot pass as
	/// Link. With base /d/Link, 'a.txt' gives /d/Link/a.txt, but '../Pic/x' gives /d/Pic/x, which
	/// lacks /d/Link/, so the result is null.
	/// </summary>
	private static string PathInside(string baseFolder, string name){
		string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string full = Path.GetFullPath(Path.Combine(baseFolder, name));
		return full.StartsWith(basePath, StringComparison.Ordinal) ? full : null;
	}
	/// <summary>
	/// Writes the file only on success, so after a failure the next pass still finds it missing and
	/// tries again.
	/// </summary>
	public IEnumerator DownloadFile(string URL , string StoreAddress){
		print (StoreAddress);
		if(Application.internetReachability != NetworkReachability.NotReachable){

			WWW Downloader = new WWW(URL);
			yield return Downloader;
			if(Downloader.isDone && string.IsNullOrEmpty(Downloader.error)){
				File.WriteAllBytes(StoreAddress,Downloader.bytes);
			}
			else{
				print(Downloader.error);
			}
		}
	}
}
