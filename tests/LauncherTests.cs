/*
 * Runs the scene launcher on a request file in the device storage path. It checks the level that
 * gets loaded, the shared UI_Controller and Globalvars state it sets, and whether the request is
 * used up or the app quits.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The launcher scene, as the start joins it: SceneLuncher and the Text it writes to.</summary>
public class LauncherTests : SceneTest
{
    const string Storage = "/storage/emulated/0/AlveNor/";

    static Text Launch(string request, string bundle)
    {
        Directory.CreateDirectory(Storage + "Scene");
        // Deleting first makes a null request mean no file at all, not one left over from an
        // earlier test.
        File.Delete(Storage + "SceneLoader.txt");
        if (request != null)
            File.WriteAllText(Storage + "SceneLoader.txt", request + "\n");
        File.WriteAllText(Storage + "Scene/" + bundle, "bundle");
        // These are static and survive between tests, so each launch starts from an empty loader
        // with animation mode off.
        Globalvars.SceneLoader.Clear();
        UI_Controller.AnimMode = false;
        GameObject launcher = new GameObject("SceneLuncher");
        launcher.AddComponent<SceneLuncher>().text = launcher.AddComponent<Text>();
        Frames(10);
        return launcher.GetComponent<Text>();
    }

    [Theory]
    [InlineData("vr", true)]
    [InlineData("ar", false)]
    public void RequestLoadsTheNamedSceneAndShowsProgress(string mode, bool vr)
    {
        // The request is name:mode:sub-scene:language, here with no sub-scene; vr sets VR_AR_Mode
        // and ar leaves it false.
        Text text = Launch("tour:" + mode + "::ENGLISH", "tour");

        Assert.Equal("tour", Application.loadedLevelName);
        // After 10 frames the text reads 75%, and the request has been wiped from its file.
        Assert.Equal("75%", text.text);
        Assert.Equal("", File.ReadAllText(Storage + "SceneLoader.txt").Trim());
        Assert.Equal("ENGLISH", UI_Controller.language);
        Assert.Equal(vr, UI_Controller.VR_AR_Mode);
        Assert.Equal("tour", UI_Controller.SceneName);
        Assert.True(Globalvars.SceneLoader.ContainsKey("tour"));
        Assert.False(Host.quitRequested);
    }

    [Fact]
    public void SubSceneLoadsTheSquareAndPassesItOn()
    {
        // A sub-scene in the third field makes the launcher load the square's bundle, the file
        // written here. The sub-scene name is passed on in SceneName with AnimMode set.
        Launch("tour:an:esfesf40sotoon009:PERSIAN", "esfesfnaghshejahan006");

        Assert.Equal("esfesfnaghshejahan006", Application.loadedLevelName);
        Assert.Equal("esfesf40sotoon009", UI_Controller.SceneName);
        Assert.True(UI_Controller.AnimMode);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("")]
    public void NoRequestQuits(string request)
    {
        Launch(request, "tour");

        Assert.True(Host.quitRequested);
        Assert.Null(Application.loadedLevelName);
    }
}
