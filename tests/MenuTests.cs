/*
 * Clicks through the menu's gallery, scene and category items. It checks the downloads they start,
 * the files saved under Data, the static UI_Controller.DownloadQueue and the views that open.
 * Downloads come from canned server files: Large is big enough to still be running when Cancel is
 * clicked, and a name never served gives a failed download. Opening a picture or video slides its
 * flat view from x 800 to 0 and moves the gallery panel out to x 800.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu: "UI" with the flat views, the loading bar and the no-internet notice (child
/// 3), "ScriptController" with UI_Controller, and a gallery panel five parents above each button.</summary>
public class MenuTests : SceneTest
{
    readonly GameObject ui;
    readonly UI_Controller controller;
    readonly RectTransform panel;

    public MenuTests()
    {
        ui = Make("UI");
        foreach (string view in new[] { "ImageFlatView", "VideoFlatView" })
        {
            GameObject flatView = Make(view, ui, typeof(RectTransform));
            // Both views wait off to the side at x 800, and opening one brings it to 0.
            flatView.GetComponent<RectTransform>().anchoredPosition = new Vector2(800, 0);
            Make("View", flatView, typeof(Image));
        }
        GameObject loadingBar = Make("LoadingBar", ui);
        Make("Text", loadingBar);
        Make("Bar", loadingBar, typeof(LoadingBar), typeof(Image));
        loadingBar.SetActive(false);
        // It is made after the two views and the loading bar, so it is child 3 of UI, the index
        // the offline scene check reads.
        Make("NoInternet", ui).SetActive(false);
        controller = Make("ScriptController", null, typeof(UI_Controller), typeof(AudioSource)).GetComponent<UI_Controller>();
        controller.LoadingBar = loadingBar;
        controller.Music = controller.GetComponent<AudioSource>();
        // A 100 second clip keeps the music playing through the test, so its stopping shows when a
        // video opens.
        controller.Music.clip = new AudioClip { length = 100 };
        controller.Music.Play();
        panel = Make("Gallery", null, typeof(RectTransform)).GetComponent<RectTransform>();
        // The panel is 800 wide, and after a view opens the tests expect it at x 800.
        panel.rect = new Rect(0, 0, 800, 600);
    }

    /// <summary>item/{0: button, 1: loading {0: ring, 1: cancel}, 2, 3: downloaded mark}.</summary>
    GameObject GalleryItem(Type button, Type cancel)
    {
        // Gallery, Scroll, Viewport, List, Item, Button: this chain puts the panel five parents
        // above the button.
        GameObject item = Make("Item", Make("List", Make("Viewport", Make("Scroll", panel.gameObject))));
        GameObject made = Make("Button", item, button, typeof(Image), typeof(Button));
        GameObject loading = Make("Loading", item);
        Make("Ring", loading, typeof(LoadingRot), typeof(Image));
        Make("Cancel", loading, cancel, typeof(Button));
        Make("Title", item);
        // The downloaded mark starts hidden and is expected to show once the item's file is saved.
        Make("Downloaded", item).SetActive(false);
        return made;
    }

    /// <summary>item/{0: button, 1: image, 2: loading {0: ring, 1: cancel}}.</summary>
    static GameObject ListItem(Type button)
    {
        GameObject item = Make("Item", Make("Scenes"));
        GameObject made = Make("Button", item, button, typeof(Button));
        Make("Image", item, typeof(Image));
        GameObject loading = Make("Loading", item);
        Make("Ring", loading, typeof(LoadingRot), typeof(Image));
        Make("Cancel", loading, typeof(CancelSceneDownload), typeof(Button));
        return made;
    }

    /// <summary>Starts a large download, checks its progress shows, cancels it: nothing is saved.</summary>
    static void CancelShowsAndStops(GameObject button, Transform loading, string saved)
    {
        Frames(1);
        Click(button);
        // Eleven frames give the large download time to start; the ring must be shown and its fill
        // still below 0.99, so the download is not over.
        Frames(11);
        Assert.True(loading.gameObject.activeSelf && loading.GetChild(0).GetComponent<LoadingRot>().Show);
        Assert.InRange(loading.GetChild(0).GetComponent<Image>().fillAmount, 0, 0.99f);
        Click(loading.GetChild(1).gameObject);
        // Wait lets the cancelled download end before the checks: the file stays unsaved and the
        // name has left the queue.
        Wait();
        Assert.False(File.Exists(saved));
        Assert.Empty(UI_Controller.DownloadQueue);
    }

    [Fact]
    public void ImageItemDownloadsThenOpensThePicture()
    {
        GameObject button = GalleryItem(typeof(CategoryBTN), typeof(CancelImageDownload));
        button.GetComponent<CategoryBTN>().ImageName = "gate";
        Serve("content.example/VI/ImageGallery/Picture/gate.jpg", Jpeg);
        string saved = Data + "/ImageGallery/Picture/gate.jpg";
        Frames(1);
        Click(button);
        // The name is queued as soon as the button is clicked, before any frame runs.
        Assert.True(UI_Controller.DownloadQueue.ContainsKey("gate"));
        FramesUntil(() => File.Exists(saved) && UI_Controller.DownloadQueue.Count == 0);
        Assert.Equal(Jpeg, File.ReadAllBytes(saved));
        // Some frames after saving, the item shows its downloaded mark, child 3.
        Frames(11);
        Assert.True(button.transform.parent.GetChild(3).gameObject.activeSelf);

        // A second click on a saved picture opens it instead of downloading it again.
        Click(button);
        Frames(1);
        Texture2D picture = GameObject.Find("UI/ImageFlatView").transform.GetChild(0).GetComponent<Image>().sprite.texture;
        // The served Jpeg is 3 by 2 pixels, so the sprite's texture has that size.
        Assert.Equal((3, 2), (picture.width, picture.height));
        Assert.Equal(0, GameObject.Find("UI/ImageFlatView").GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(800, panel.anchoredPosition.x);
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
    }

    [Fact]
    public void ImageMissingOnTheServerOrOfflineSavesNothing()
    {
        GameObject button = GalleryItem(typeof(CategoryBTN), typeof(CancelImageDownload));
        button.GetComponent<CategoryBTN>().ImageName = "missing";
        string saved = Data + "/ImageGallery/Picture/missing.jpg";
        Frames(1);
        Click(button);
        // Nothing is served under this name yet, so the download fails, leaves the queue and saves
        // nothing.
        FramesUntil(() => UI_Controller.DownloadQueue.Count == 0);
        Assert.False(File.Exists(saved));

        Serve("content.example/VI/ImageGallery/Picture/missing.jpg", Jpeg);
        // The file is now on the server, but the device is offline, so the click queues nothing
        // and nothing is saved.
        Application.internetReachability = NetworkReachability.NotReachable;
        Click(button);
        Assert.Empty(UI_Controller.DownloadQueue);
        Assert.False(File.Exists(saved));
    }

    [Fact]
    public void CancelStopsAnImageDownload()
    {
        GameObject button = GalleryItem(typeof(CategoryBTN), typeof(CancelImageDownload));
        button.GetComponent<CategoryBTN>().ImageName = "large";
        Serve("content.example/VI/ImageGallery/Picture/large.jpg", Large);
        CancelShowsAndStops(button, button.transform.parent.GetChild(1), Data + "/ImageGallery/Picture/large.jpg");
    }

    [Fact]
    public void VideoItemDownloadsCancelsAndOpens()
    {
        GameObject button = GalleryItem(typeof(CategoryVideoBTN), typeof(CancelVideoDownload));
        CategoryVideoBTN video = button.GetComponent<CategoryVideoBTN>();
        video.ImageName = "large";
        Serve("content.example/VI/VideoGallery/Video/large.mp4", Large);
        CancelShowsAndStops(button, button.transform.parent.GetChild(1), Data + "/VideoGallery/Video/large.mp4");

        // After the cancel, the same button downloads a second name; only the saved file's
        // presence is checked.
        video.ImageName = "film";
        Serve("content.example/VI/VideoGallery/Video/film.mp4", Png);
        Click(button);
        FramesUntil(() => File.Exists(Data + "/VideoGallery/Video/film.mp4") && UI_Controller.DownloadQueue.Count == 0);
        // Clicking the saved video opens it: the menu music stops, the video view comes in to 0
        // and the panel goes to 800.
        Click(button);
        Assert.False(controller.Music.isPlaying);
        Assert.Equal(0, GameObject.Find("UI/VideoFlatView").GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(800, panel.anchoredPosition.x);
    }

    [Fact]
    public void SceneItemDownloadsThenLoadsItsLevel()
    {
        GameObject button = ListItem(typeof(SceneBTN));
        SceneBTN scene = button.GetComponent<SceneBTN>();
        scene.SceneName = "tour";
        scene.pos = new Vector3(1, 2, 3);
        scene.rot = new Vector3(0, 90, 0);
        // Scene bundles are fetched from AndroidAsset and saved under SceneAsset.
        Serve("content.example/VI/AndroidAsset/tour", Png);
        Frames(1);
        Click(button);
        Assert.True(UI_Controller.DownloadQueue.ContainsKey("tour"));
        FramesUntil(() => File.Exists(Data + "/SceneAsset/tour") && UI_Controller.DownloadQueue.Count == 0);
        // Six frames after saving, the item's image is tinted green (0, 0.74, 0, 0.8).
        Frames(6);
        Assert.Equal(new Color(0, 0.74f, 0, 0.8f), button.transform.parent.GetChild(1).GetComponent<Image>().color);

        // Clicking a saved scene shows the loading bar and copies the scene's name, position and
        // rotation into UI_Controller's statics; the level loads six frames later.
        Click(button);
        Assert.True(controller.LoadingBar.activeSelf && controller.LoadingBar.transform.GetChild(1).GetComponent<LoadingBar>().Show);
        Assert.Equal(("tour", scene.pos, scene.rot), (UI_Controller.SceneName, UI_Controller.pos, UI_Controller.rot));
        Frames(6);
        Assert.Equal("tour", Application.loadedLevelName);
        // The level replaced the menu, and the bundle was unloaded after: it loads again.
        Assert.NotNull(new WWW("file:///" + Data + "/SceneAsset/tour").assetBundle);
    }

    [Fact]
    public void SceneDownloadCancelsFailsAndOfflineShowsTheNotice()
    {
        GameObject button = ListItem(typeof(SceneBTN));
        button.GetComponent<SceneBTN>().SceneName = "large";
        Serve("content.example/VI/AndroidAsset/large", Large);
        // In this list item the loading group is child 2, after the image.
        CancelShowsAndStops(button, button.transform.parent.GetChild(2), Data + "/SceneAsset/large");

        // An unserved name fails: the queue empties and no file is saved.
        button.GetComponent<SceneBTN>().SceneName = "missing";
        Click(button);
        FramesUntil(() => UI_Controller.DownloadQueue.Count == 0);
        Assert.False(File.Exists(Data + "/SceneAsset/missing"));

        // Offline, clicking a scene shows the no-internet notice.
        Application.internetReachability = NetworkReachability.NotReachable;
        Click(button);
        Assert.True(ui.transform.GetChild(3).gameObject.activeSelf);
    }

    [Fact]
    public void ImageCategoryOpensItsListAndLoadsItsScene()
    {
        controller.ImageList = Make("ImageList").transform;
        // An item left in the list shows whether a click cleared it.
        Make("Old", controller.ImageList.gameObject);
        controller.ImageItem = GalleryItem(typeof(CategoryBTN), typeof(CancelImageDownload)).transform.parent.gameObject;
        XmlDocument gallery = new XmlDocument();
        gallery.LoadXml("<Gallery><Category><Image ImageName='a'/><Image ImageName='b'/></Category><Empty/></Gallery>");
        // The full button's node is the Category with two images, and the empty button's node is
        // the childless Empty element.
        GameObject full = ListItem(typeof(ImageBTN)), empty = ListItem(typeof(ImageBTN));
        full.GetComponent<ImageBTN>().node = gallery.FirstChild.FirstChild;
        empty.GetComponent<ImageBTN>().node = gallery.FirstChild.LastChild;
        Frames(6);
        Click(empty);
        Frames(3);
        // Clicking the empty category keeps the old list item and tints the button's image green.
        Assert.Equal("Old", controller.ImageList.GetChild(0).name);
        Assert.Equal(new Color(0, 0.74f, 0, 0.8f), empty.transform.parent.GetChild(1).GetComponent<Image>().color);

        Click(full);
        Frames(3);
        // Clicking the full category fills ImageList with one CategoryBTN per Image, named a and b
        // in document order; inactive items are counted too.
        Assert.Equal(new[] { "a", "b" }, controller.ImageList.GetComponentsInChildren<CategoryBTN>(true).Select(c => c.ImageName));

        // LoadScene is given an object with a Title and a Bar/Fill image; the bundle file holds
        // plain text, which the WWW used here accepts as a bundle.
        GameObject museum = Make("museum");
        Make("Title", museum);
        Image bar = Make("Fill", Make("Bar", museum), typeof(Image)).GetComponent<Image>();
        bar.fillAmount = 0;
        File.WriteAllText(Data + "/SceneAsset/museum", "bundle");
        controller.StartCoroutine(ImageBTN.LoadScene(museum));
        FramesUntil(() => Application.loadedLevelName == "museum");
        // The fill has risen above 0 by the time the level is loaded, so LoadScene reports
        // progress on it.
        Assert.True(bar.fillAmount > 0);
    }

    [Fact]
    public void DownloadFileSavesOnlyWhatTheServerHasWhileOnline()
    {
        GlobalVar global = Make("Global", null, typeof(GlobalVar)).GetComponent<GlobalVar>();
        Serve("content.example/VI/a.txt", Png);
        // RunToEnd finishes each coroutine in turn: a served file is saved, while an unserved one
        // and an offline request save nothing.
        RunToEnd(global, global.DownloadFile("http://content.example/VI/a.txt", Data + "/a"));
        RunToEnd(global, global.DownloadFile("http://content.example/VI/none.txt", Data + "/none"));
        Application.internetReachability = NetworkReachability.NotReachable;
        RunToEnd(global, global.DownloadFile("http://content.example/VI/a.txt", Data + "/offline"));

        Assert.Equal(Png, File.ReadAllBytes(Data + "/a"));
        Assert.False(File.Exists(Data + "/none") || File.Exists(Data + "/offline"));
    }
}
