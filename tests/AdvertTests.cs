/*
 * Drives the billboard and scroll adverts against canned server files. Each test builds the advert
 * shape with Advert, serves the list XML and the files it names, runs frames until a link or
 * texture appears, then checks what the advert shows and which files were saved under Data. List
 * entries named with '../' point outside the list's folder. The tests serve those files too and
 * check that none of them is saved into the advert's own folder.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Adverts: a list element whose children name a link file and a picture, fetched from the
/// content server replacement; AllPrefabs/Player stands at the origin.</summary>
public class AdvertTests : SceneTest
{
    /// <summary>An advert: {0: mesh with three materials, 1: mesh}.</summary>
    static T Advert<T>(GameObject parent, Vector3 position) where T : Component
    {
        // Child 0 is the frame, whose third material takes the picture or the pulsing colour, and
        // child 1 is the tap-here mesh; the tests read both by index.
        GameObject advert = Make("Advert", parent, typeof(T));
        advert.transform.position = position;
        Make("Frame", advert, typeof(MeshRenderer)).GetComponent<MeshRenderer>().materials = new[] { new Material(), new Material(), new Material() };
        Make("TapHere", advert, typeof(MeshRenderer));
        return advert.GetComponent<T>();
    }

    static BillAttribe BillBoardScene(bool online)
    {
        Make("Player", Make("AllPrefabs"));
        // This reachability flag is what separates the online pass from the offline one.
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        return Advert<BillAttribe>(Make("BillBoard", null, typeof(BillBoard)), Vector3.zero);
    }

    [Fact]
    public void BillBoardSavesTheListThenLoadsItOnlineAndOffline()
    {
        Serve("content.example/VI/Adv/BillBoard/BillBoard.xml", Encoding.UTF8.GetBytes(
            "<BillBoard><Ad UrlFileName='a.txt' ImageFileName='a.png'/><Ad UrlFileName='../x.txt' ImageFileName='../x.png'/></BillBoard>"));
        Serve("content.example/VI/Adv/BillBoard/a.txt", Encoding.UTF8.GetBytes("http://shop.example/"));
        Serve("content.example/VI/Adv/BillBoard/a.png", Png);
        Serve("content.example/VI/Adv/x.txt", Png);
        Serve("content.example/VI/Adv/x.png", Png);
        // Online runs first, so the list is saved under Data before the offline pass. Files
        // written there outlive Host.Reset, which the checks after the loop rely on.
        foreach (bool online in new[] { true, false })
        {
            Host.Reset();
            BillAttribe advert = BillBoardScene(online);
            FramesUntil(() => advert.link != null);
            Assert.Equal("http://shop.example/", advert.link);
            // The picture ends up as the texture of the frame's third material; 4 is the width of
            // the served Png.
            Assert.Equal(4, advert.transform.GetChild(0).GetComponent<MeshRenderer>().materials[2].mainTexture.width);
        }
        Assert.True(File.Exists(Data + "/Xml/BillBoard.xml"));
        // The '../' entry was served in the Adv folder, so it could be fetched, yet neither of its
        // files may be saved under the BillBoard folder.
        Assert.False(File.Exists(Data + "/BillBoard/x.png") || File.Exists(Data + "/BillBoard/x.txt"));
    }

    [Fact]
    public void BillAttribeAnimatesNearThePlayerAndKeepsItsInfoPastTheList()
    {
        BillAttribe near = BillBoardScene(true);
        BillAttribe far = Advert<BillAttribe>(near.transform.parent.gameObject, new Vector3(6, 0, 0));
        // The URL array set next has one entry, so index 1 lies past its end, and GetInfo is
        // expected to leave link as it was.
        near.transform.parent.GetComponent<BillBoard>().enabled = false;
        near.transform.parent.GetComponent<BillBoard>().URL = new string[1];
        Texture2D[] tapHere = { new Texture2D(1, 1), new Texture2D(2, 2) };
        near.TapHere = far.TapHere = tapHere;
        near.Speed = far.Speed = 1;
        near.index = 1;
        near.link = "kept";
        // 60 frames at Speed 1 move the near advert on to the second tap-here texture; the far
        // one, 6 units from the player, keeps none.
        Frames(60);
        near.GetInfo();

        Assert.Same(tapHere[1], near.transform.GetChild(1).GetComponent<MeshRenderer>().material.mainTexture);
        // The blue channel pulses as PingPong(Time.time * 5, 1); at t = 1.1 that is PingPong(5.5,
        // 1) = 0.5 on its way down, while the far advert keeps 1.
        Assert.Equal(Mathf.PingPong(Time.time * 5, 1), near.transform.GetChild(0).GetComponent<MeshRenderer>().materials[2].color.b);
        Assert.Null(far.transform.GetChild(1).GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Equal(1, far.transform.GetChild(0).GetComponent<MeshRenderer>().materials[2].color.b);
        Assert.Equal("kept", near.link);
    }

    [Fact]
    public void ScrollsSaveTheListAndShowTheirPictures()
    {
        Serve("tour-content.example/VI/Adv/Scroll/Scroll.xml", Encoding.UTF8.GetBytes(
            "<Scroll><Ad ImageFileName='s.png'/><Ad ImageFileName='../y.png'/></Scroll>"));
        Serve("tour-content.example/VI/Adv/Scroll/s.png", Png);
        Serve("tour-content.example/VI/Adv/y.png", Png);
        ScrollAttribe scroll = Advert<ScrollAttribe>(Make("Scrolls", null, typeof(Scrolls)), Vector3.zero);
        ScrollPicture picture = Advert<ScrollPicture>(null, Vector3.zero);
        // The picture has no Scrolls parent and only scrolls its texture, for example offset y =
        // Repeat(12.5 * 0.1, 1) = 0.25 at t = 12.5.
        picture.speed = 0.1f;
        Material scrollMaterial = scroll.transform.GetChild(0).GetComponent<MeshRenderer>().material;
        // Scrolls fetch from a second host, and the wait ends once the scroll's frame has its
        // picture.
        FramesUntil(() => scrollMaterial.mainTexture != null);

        Assert.Equal(4, scrollMaterial.mainTexture.width);
        Assert.True(File.Exists(Data + "/Xml/Scroll.xml"));
        Assert.False(File.Exists(Data + "/Scroll/y.png"));
        Assert.Equal(Mathf.Repeat(Time.time * 0.1f, 1), picture.transform.GetChild(0).GetComponent<MeshRenderer>().material.mainTextureOffset.y);
    }
}
