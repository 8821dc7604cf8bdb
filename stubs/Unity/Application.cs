// Stand-in for Unity's application services (UnityEngine): data path, reachability, level loading
// from scene bundles, quitting, the screen, preferences and the log. Only what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public static class Application
    {
        /// <summary>The host may set it; else Unity's default on Linux.</summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d/DefaultCompany/Game");

        /// <summary>The host may set NotReachable.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The level that LoadLevelAsync loaded last; no scene content is built here.</summary>
        public static string loadedLevelName { get; internal set; }

        /// <summary>There is no browser here: the URL is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        /// <summary>Only a level whose scene bundle is loaded, named by the bundle's file; null otherwise.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            if (!AssetBundle.loaded.Contains(name))
            {
                Debug.Log("Level '" + name + "' couldn't be loaded: its scene bundle is not loaded");
                return null;
            }
            AsyncOperation operation = new AsyncOperation { level = name };
            Host.operations.Add(operation);
            return operation;
        }

        public static void Quit()
        {
            Host.quitRequested = true;
            foreach (MonoBehaviour script in Host.Live<MonoBehaviour>().ToList())
                Host.Call(script, "OnApplicationQuit");
        }
    }

    /// <summary>A level load, done over four frames; the new level is in place at the start of the
    /// fourth, before that frame's scripts run.</summary>
    public class AsyncOperation
    {
        internal string level;
        public float progress { get; private set; }
        public bool isDone => progress >= 1;

        internal void Tick()
        {
            progress += 0.25f;
            if (!isDone)
                return;
            Application.loadedLevelName = level;
            // The level replaces the scene: only objects kept by DontDestroyOnLoad stay.
            foreach (GameObject root in Host.objects.Where(g => g.transform.parent == null && !g.kept).ToList())
                Object.Destroy(root);
        }
    }

    public class AssetBundle : Object
    {
        internal static readonly HashSet<string> loaded = new HashSet<string>();

        public void Unload(bool unloadAllLoadedObjects) => loaded.Remove(name);
    }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class PlayerPrefs
    {
        /// <summary>Nothing in this project stores a preference, so every key is unset.</summary>
        public static string GetString(string key) => string.Empty;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>No renderer: nothing is drawn.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>No renderer: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
