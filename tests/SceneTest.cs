using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's scene, time and the scripts' statics are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a scene on the stand-in engine and runs frames. The content server replacement
/// serves Www on loopback, and http_proxy points the hosts the scripts name at it.
/// </summary>
public abstract class SceneTest
{
    static readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    protected static readonly string Www = Path.Combine(Root, "www");
    protected static readonly string Data = Path.Combine(Root, "data");
    protected static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEElEQVR42mP4z8AARwzIHABvqgf5aN2vpwAAAABJRU5ErkJggg==");
    protected static readonly byte[] Jpeg = Convert.FromBase64String("/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/wAALCAACAAMBAREA/8QAFAABAAAAAAAAAAAAAAAAAAAABP/EABsQAAICAwEAAAAAAAAAAAAAAAECERIAISJB/9oACAEBAAA/ADzdnLdG7CTv05//2Q==");
    /// <summary>Large enough that a download is still running a few frames after it starts.</summary>
    protected static readonly byte[] Large = new byte[16 << 20];

    static SceneTest()
    {
        Application.persistentDataPath = Data;
        int port = ((IPEndPoint)ContentServer.Start(Www, 0).LocalEndpoint).Port;
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    protected SceneTest()
    {
        Host.Reset();
        if (Directory.Exists(Root))
            Directory.Delete(Root, true);
        Directory.CreateDirectory(Data);
        UI_Controller.DownloadQueue.Clear();
    }

    protected static GameObject Make(string name, GameObject parent = null, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        made.transform.SetParent(parent ? parent.transform : null);
        return made;
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame();
    }

    /// <summary>Runs frames until done, giving downloads real time: at most ten seconds.</summary>
    protected static void FramesUntil(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            Host.Frame();
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    /// <summary>Runs frames for two seconds of real time: long enough for a download that was not
    /// stopped to end.</summary>
    protected static void Wait()
    {
        for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end; Thread.Sleep(1))
            Host.Frame();
    }

    /// <summary>Runs a script's coroutine to its end.</summary>
    protected static void RunToEnd(MonoBehaviour owner, IEnumerator routine)
    {
        bool[] finished = { false };
        owner.StartCoroutine(Await(owner, routine, finished));
        FramesUntil(() => finished[0]);
    }

    static IEnumerator Await(MonoBehaviour owner, IEnumerator routine, bool[] finished)
    {
        yield return owner.StartCoroutine(routine);
        finished[0] = true;
    }

    protected static void Click(GameObject button) => button.GetComponent<Button>().onClick.Invoke();

    /// <summary>Puts a file on the content server, as http://PATH.</summary>
    protected static void Serve(string path, byte[] content)
    {
        string file = Path.Combine(Www, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, content);
    }
}
