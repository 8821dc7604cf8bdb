/*
 * Downloads an XML list of scroll images and caches the list and its images on the device. It then
 * loads every image into Pic and tells each child ScrollAttribe to take its texture. DownloadData
 * and LoadData run as parallel coroutines: LoadData waits on FinishState and reads only the cached
 * copy. Missing network or a failed reply still lets it show whatever was cached before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;

public class Scrolls : MonoBehaviour
{
    public XmlDocument Xmldoc;
    public XmlNode node;
    public Texture2D[] Pic;
    public string[] URL;

    public bool FinishState;

    // Use this for initialization
    void Start()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/Scroll"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Scroll");
            Directory.CreateDirectory(Application.persistentDataPath + "/Scroll/Pic");
        }
        if (!Directory.Exists(Application.persistentDataPath + "/Xml"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Xml");
        }

        // StartCoroutine runs DownloadData up to its first yield, so FinishState is reset before
        // LoadData polls it. With no network, DownloadData finishes at once and LoadData reads the
        // cache right away.
        StartCoroutine(DownloadData());
        StartCoroutine(LoadData());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator DownloadData()
    {
        // Set true when the pass ends, with or without network or a good reply, even when the reply
        // is not a valid list.
        FinishState = false;
        // A finally block is allowed around yield return, and it runs even if LoadXml throws. This
        // way LoadData never waits forever.
        try
        {
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                WWW XmlURL = new WWW("http://tour-content.example/VI/Adv/Scroll/Scroll.xml");
                yield return XmlURL;

                if (XmlURL.isDone && string.IsNullOrEmpty(XmlURL.error))
                {
                    Xmldoc = new XmlDocument();
                    // With no resolver, the parser does not fetch external DTDs or entities.
                    Xmldoc.XmlResolver = null;
                    Xmldoc.LoadXml(XmlURL.text);
                    node = Xmldoc.FirstChild;
                    int j = 0;

                    while (j < node.ChildNodes.Count)
                    {
                        string picFolder = Application.persistentDataPath + "/Scroll/Pic/";
                        string storeAddress = picFolder + node.ChildNodes[j].Attributes["ImageFileName"].Value.Trim();
                        // An image is fetched only if no file of that name exists yet, so cached
                        // images are never refreshed. The yield fetches them one at a time.
                        if (!File.Exists(storeAddress) && IsInsideFolder(picFolder, storeAddress))
                        {
                            yield return StartCoroutine(DownloadFile("http://tour-content.example/VI/Adv/Scroll/" + node.ChildNodes[j].Attributes["ImageFileName"].Value, storeAddress));
                        }
                        j++;
                    }
                
                    // The list is saved only after every missing image has been tried. LoadData
                    // reads it back from this same path.
                    Xmldoc.Save(GlobalVar.XmlFilesAddress + "/Scroll.xml");
                }
            }
        }
        finally
        {
            FinishState = true;
        }
    }

    IEnumerator LoadData()
    {
        // Polls every 0.1 s until the download pass ends.
        while(!FinishState)
        {
            yield return new WaitForSeconds(.1f);
        }
        if (File.Exists(GlobalVar.XmlFilesAddress + "/Scroll.xml"))
        {
            WWW XmlLoader = new WWW(@"file:///" + GlobalVar.XmlFilesAddress + "/Scroll.xml");
            yield return XmlLoader;

            if (XmlLoader.isDone)
            {
                Xmldoc = new XmlDocument();
                Xmldoc.XmlResolver = null;
                Xmldoc.LoadXml(XmlLoader.text);
                node = Xmldoc.FirstChild;
                // Both arrays are sized to the child-node count. An entry that is skipped or fails
                // to load leaves its Pic slot null.
                Pic = new Texture2D[node.ChildNodes.Count];
                URL = new string[node.ChildNodes.Count];
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    string picFolder = Application.persistentDataPath + "/Scroll/Pic/";
                    string picPath = picFolder + node.ChildNodes[i].Attributes["ImageFileName"].Value.Trim();
                    // A name like "../a.png" would resolve to .../Scroll/a.png, which is outside
                    // Pic, so it is skipped.
                    if (!IsInsideFolder(picFolder, picPath))
                    {
                        continue;
                    }

                    WWW Picture = new WWW(@"file:///" + picPath);

                    yield return Picture;

                    if (Picture.isDone && string.IsNullOrEmpty(Picture.error))
                    {
                        Pic[i] = Picture.texture;
                    }
                }

                // Each child reads Pic at its own index, guarded by URL.Length.
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).GetComponent<ScrollAttribe>().GetInfo();
                }
            }
        }
    }

    /// <summary>
    /// GetFullPath resolves "." and ".." segments. The root gets a trailing separator so that a
    /// sibling such as "Pic2" does not match the prefix "Pic".
    /// </summary>
    private static bool IsInsideFolder(string folder, string path)
    {
        string root = Path.GetFullPath(folder).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(path);
        return full.StartsWith(root, System.StringComparison.Ordinal);
    }

    public IEnumerator DownloadFile(string URL, string StoreAddress)
    {
        print(StoreAddress);
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            WWW Downloader = new WWW(URL);


            yield return Downloader;

            // Bytes are written only on success. On error, the message is printed and no file is
            // created.
            if (Downloader.isDone && string.IsNullOrEmpty(Downloader.error))
            {
                System.IO.File.WriteAllBytes(StoreAddress, Downloader.bytes);

            }
            else
                print(Downloader.error);
        }
    }
}
