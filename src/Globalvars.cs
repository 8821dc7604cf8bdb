/*
 * Holds static state shared across the app: download bookkeeping keyed by string, user details,
 * mode strings, base addresses for content requests and a scene-load progress map. The fields
 * belong to the type rather than to a component instance, so they persist across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.UI;

public class Globalvars : MonoBehaviour
{
    public static string SceneMode;

    public static Dictionary<string, string> DownloadQueue = new Dictionary<string, string>();

    public static Dictionary<string, float> DownloadProgress = new Dictionary<string, float>();

    public static ArrayList DownloadList = new ArrayList();

    public static string Mode;

    public static string UserPhoneNumber;

    public static string UserState;

    public static string UserCampain;

    public static Dictionary<string, float> SceneLoader = new Dictionary<string, float>();

    public static string Url = "http://content.example/GetContentImage/";

    public static string Url1 = "http://content.example/GetContentVideo/";

    public static string Url2 = "http://dl.content.example/";

    public static bool IsActive = false;

    public static int CountNaghshrJahan = 0;
}
