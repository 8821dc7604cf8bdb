/*
 * Reads a launch request from a text file on device storage and blanks the file so the request is
 * used once. It sets UI_Controller's language, mode and scene name from the request, then loads
 * the scene bundle and the scene asynchronously, showing percent progress. The app quits when the
 * file is missing or its first line is empty.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class SceneLuncher : MonoBehaviour
{
    public string SceneName;
    public Sprite[] LoaderImg;

    public Image Img;
    public Text text;
    public GameObject imagePremission;
    public string s = string.Empty;
    
    private void Start()
    {
        if (PlayerPrefs.GetString("ShowImage") != "True")
        {
        }

        if (File.Exists("/storage/emulated/0/AlveNor/SceneLoader.txt"))
        {
            var SceneNameFromScanner = new StreamReader("/storage/emulated/0/AlveNor/SceneLoader.txt");
                s = SceneNameFromScanner.ReadLine();
                SceneNameFromScanner.Close();
                if (!string.IsNullOrEmpty(s))
                {
                    var filewrite = new StreamWriter(@"/storage/emulated/0/AlveNor/SceneLoader.txt");
                    filewrite.WriteLine(string.Empty); //This writes an empty line in the textfile
                    filewrite.Close();
                    #region setLang
                    // Requires at least four colon-separated fields: scene, mode, alternate scene,
                    // language. For example, scene1:vr::en sets language en and VR mode, then
                    // loads scene1.
                    UI_Controller.language = s.Split(':')[3];
                    #endregion              
                    // Any mode other than vr, ar or an leaves both flags unchanged.
                    if (s.Split(':')[1] == "vr")
                    {
                        UI_Controller.VR_AR_Mode = true;
                    }
                    else if (s.Split(':')[1] == "ar")
                    {
                        UI_Controller.VR_AR_Mode = false;
                    }
                    else if (s.Split(':')[1] == "an")
                    {
                        UI_Controller.AnimMode = true;
                    }

                    #region ابر جهان
                    if (s.Split(':')[2] == string.Empty)
                    {

                        SceneName = s.Split(':')[0];
                        UI_Controller.SceneName = s.Split(':')[0];
                    }
                    else
                    {
                        // When field 2 is set, a fixed bundle is loaded, and UI_Controller
                        // receives field 2 as its scene name instead.
                        SceneName = "esfesfnaghshejahan006";
                        UI_Controller.SceneName = s.Split(':')[2];
                    }
                    #endregion
                    StartCoroutine(OpenScene(SceneName));
                }
                else
                {
                    Application.Quit();
                }
        }
        else
        {
            Application.Quit();
        }

    }

    private void Update()
    {
    }

    public IEnumerator OpenScene(string SceneName)
    {
        // The bundle is loaded first so that LoadLevelAsync can find a scene stored only inside
        // it.
        var w = new WWW("file:///storage/emulated/0/AlveNor/Scene/" + SceneName);
        yield return w;
        var SceneBundle = w.assetBundle;
        var OP = Application.LoadLevelAsync(SceneName);
        Globalvars.SceneLoader.Add(SceneName, 0);
        while (!OP.isDone)
        {
            yield return OP.isDone;
            // Progress runs from 0 to 1 and is shown as a whole percent; for example, 0.47 becomes
            // 47%.
            text.text = ((int)(OP.progress * 100)).ToString() + "%";
        }
    }

    private void OnApplicationQuit()
    {
    }
}
