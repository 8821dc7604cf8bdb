/*
 * Holds shared static paths and a download helper; SceneBTN also adds this component to a
 * persistent object only to run a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class GlobalVar : MonoBehaviour {
	public static string XmlFilesAddress = Application.persistentDataPath + "/Xml";
	public static string BillBoardImageAddress;

	/// <summary>
	/// Writes the file only on success; a failure is silent.
	/// </summary>
	public IEnumerator DownloadFile(string URL , string StoreAddress){
		if(Application.internetReachability != NetworkReachability.NotReachable){
			
			WWW Downloader = new WWW(URL);
			yield return Downloader;
			if(Downloader.isDone && string.IsNullOrEmpty(Downloader.error)){
				File.WriteAllBytes(StoreAddress,Downloader.bytes);
			}
		}
	}
}
