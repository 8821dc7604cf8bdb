/*
 * Each test builds one tour scene in the constructor, sets UI_Controller and SceneGlobalVar
 * statics before its first frame, then runs frames and checks clips, player position, fade alpha
 * and which AR or VR objects are on. Tests that call player methods directly disable
 * PreprationScene first, so only the code under test moves the player. Timing checks count frames,
 * and waits that depend on a state use FramesUntil.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityPersianPatcher;
using Vuforia;
using Xunit;

/// <summary>A tour scene: root "AllPrefabs" with PreprationScene, its child 0 "Player".</summary>
public class TourTests : SceneTest
{
    readonly PreprationScene scene;
    readonly PlayerMenuController player;
    readonly Image fade;
    /// <summary>
    /// Only english gets a length, 0.1, so a voice playing it can end while the tests are still
    /// running frames.
    /// </summary>
    readonly AudioClip editor = new AudioClip(), english = new AudioClip { length = 0.1f }, other = new AudioClip();
    readonly VirtualTourPoint[] points;

    public TourTests()
    {
        GameObject root = Make("AllPrefabs", null, typeof(PreprationScene));
        scene = root.GetComponent<PreprationScene>();
        // MSPFps starts disabled so the VR test can see the scene turn it on and the AR test can
        // see it stay off.
        scene.Player = Make("Player", root, typeof(PlayerMenuController), typeof(MSPFps), typeof(AudioSource), typeof(Collider));
        scene.Player.tag = "Player";
        scene.Player.GetComponent<MSPFps>().enabled = false;
        player = scene.Player.GetComponent<PlayerMenuController>();
        player.ARHelp = Make("ARHelp");
        player.TelePanel = Make("TelePanel");
        player.ARCamera = Make("ARCamera");
        // ARHelp and ARCamera start inactive, so the AR test only passes if the scene turns them
        // on.
        player.ARHelp.SetActive(false);
        player.ARCamera.SetActive(false);
        scene.FadePanel = Make("FadePanel", null, typeof(Image));
        fade = scene.FadePanel.GetComponent<Image>();
        // The fade starts fully opaque, so the VR test's alpha near 0 after 106 frames shows the
        // fade-out ran.
        fade.color = new Color(0, 0, 0, 1);
        scene.Analoge = Make("Analoge");
        scene.Analoge.SetActive(false);
        scene.StartFadePanel = Make("StartPanels");
        // The logo is StartPanels' child 0, the child the VR test checks is switched off.
        Make("Logo", scene.StartFadePanel);
        scene.soundCollider = new[] { Make("Sound", null, typeof(SoundPoint)) };
        scene.soundCollider[0].GetComponent<SoundPoint>().Sound = editor;
        scene.virtualTourObj = new[] { Make("Point0", null, typeof(VirtualTourPoint)), Make("Point1", null, typeof(VirtualTourPoint)) };
        points = new[] { scene.virtualTourObj[0].GetComponent<VirtualTourPoint>(), scene.virtualTourObj[1].GetComponent<VirtualTourPoint>() };
        // Persian and Arabic share one array, and every slot holds other, so only a switch to
        // English or no switch can be told apart.
        scene.persianLanguage = scene.arabicLanguage = new[] { other };
        scene.virtualTourPersianLanguage = scene.virtualTourArabicLanguage = new[] { other, other };
        scene.englishLanguage = new[] { english };
        scene.virtualTourEnglishLanguage = new[] { english, english };
        scene.chehelsotoonNames = new[] { other, english, other };
        // The player should appear at pos (1,0,1); VR checks compare the player and ARCamera
        // against it.
        UI_Controller.pos = new Vector3(1, 0, 1);
        UI_Controller.rot = new Vector3(0, 90, 0);
        // Looping is off by default; only the virtual tour test turns it on.
        SceneGlobalVar.LoopTour = false;
    }

    [Fact]
    public void PreparationPicksTheLanguageThenStartsVrAndTheTour()
    {
        UI_Controller.language = "ENGLISH";
        UI_Controller.SceneName = "esfesf40sotoon009";
        UI_Controller.VR_AR_Mode = UI_Controller.AnimMode = true;
        // An ElevatorPoint is created so the test can check that the scene tags it "Elevator".
        GameObject elevator = Make("Elevator", null, typeof(ElevatorPoint));
        // Point 0 lies straight ahead of pos along z, so walking toward it shows as z rising above
        // 1.
        points[0].Speed = 1;
        points[0].transform.position = new Vector3(1, 0, 9);
        Frames(1);

        Assert.Same(english, scene.soundCollider[0].GetComponent<SoundPoint>().Sound);
        Assert.Same(english, points[1].Sound);
        Assert.Same(english, scene.Player.GetComponent<AudioSource>().clip);
        Assert.True(scene.Player.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(UI_Controller.pos, scene.Player.transform.position);
        Assert.Equal(UI_Controller.pos, player.ARCamera.transform.position);
        Assert.False(player.AR);
        Assert.Equal(("SoundPoint", "Elevator"), (scene.soundCollider[0].tag, elevator.tag));

        // One frame plus 105 makes 106, by which point the fade is done but the player has not yet
        // moved from pos; 60 more frames must move it.
        Frames(105);
        Assert.InRange(fade.color.a, 0, 0.02f);
        Assert.True(scene.Player.GetComponent<MSPFps>().enabled && scene.Analoge.activeSelf);
        Assert.False(scene.StartFadePanel.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(UI_Controller.pos, scene.Player.transform.position);
        Frames(60);
        Assert.True(scene.Player.transform.position.z > 1);
    }

    [Fact]
    public void ArStartsAndAnUnknownLanguageLeavesTheClips()
    {
        // GERMAN matches no language array, so the sound keeps its editor clip; AnimMode false
        // selects AR.
        UI_Controller.language = "GERMAN";
        UI_Controller.VR_AR_Mode = UI_Controller.AnimMode = false;
        Frames(150);

        Assert.Same(editor, scene.soundCollider[0].GetComponent<SoundPoint>().Sound);
        Assert.True(player.AR && player.ARHelp.activeSelf && player.ARCamera.activeSelf);
        Assert.False(scene.Player.GetComponent<MSPFps>().enabled || scene.Analoge.activeSelf);
    }

    [Fact]
    public void VirtualTourWalksFadesPlaysJumpsAndLoops()
    {
        // Disabling PreprationScene stops its frame callbacks, so only StartVirtualTour moves the
        // player.
        scene.enabled = false;
        SceneGlobalVar.LoopTour = true;
        AudioSource voice = scene.Player.GetComponent<AudioSource>();
        // Point 0 is 2 units away at speed 10, so the player is expected there within 11 frames,
        // with the fade-in nearly opaque on arrival.
        points[0].transform.position = new Vector3(0, 0, 2);
        points[1].transform.position = new Vector3(40, 0, 0);
        (points[0].Speed, points[0].FadeIn, points[0].Jump2Next, points[0].Sound) = (10, true, true, english);
        (points[1].Speed, points[1].FadeOut, points[1].Sound) = (1, true, other);
        Frames(1);
        player.StartVirtualTour();
        Frames(11);
        Assert.Equal(points[0].transform.position, scene.Player.transform.position);
        Assert.True(fade.color.a > 0.9f);

        // On point 0 the english voice plays at SceneVoiceVolum with the fade cleared; six frames
        // later Jump2Next has put the player on point 1 without walking 40 units and the voice is
        // other.
        FramesUntil(() => voice.isPlaying);
        Assert.Equal((english, SceneGlobalVar.SceneVoiceVolum, 0f), (voice.clip, voice.volume, fade.color.a));
        Frames(6);
        Assert.Same(other, voice.clip);
        Assert.Equal(points[1].transform.position, scene.Player.transform.position);
        // Point 1 fades out to alpha 1; with LoopTour on, the player then heads back toward point
        // 0, so x drops below 40.
        FramesUntil(() => fade.color.a == 1);
        Frames(5);
        Assert.True(scene.Player.transform.position.x < 40);
    }

    [Fact]
    public void TeleportMovesThePlayerClosesThePanelAndRestartsAr()
    {
        scene.enabled = false;
        GameObject button = Make("Teleport", null, typeof(TeleprotBTN), typeof(Button));
        button.GetComponent<TeleprotBTN>().TelePoint = Make("Point");
        button.GetComponent<TeleprotBTN>().TelePoint.transform.position = new Vector3(5, 0, 5);
        // AR is set so the click must also move ARCamera, not only the player.
        player.AR = true;
        Frames(1);
        Click(button);

        Assert.Equal(new Vector3(5, 0, 5), scene.Player.transform.position);
        Assert.Equal(new Vector3(5, 0, 5), player.ARCamera.transform.position);
        Assert.False(player.TelePanel.activeSelf);
    }

    [Fact]
    public void ArTargetShowsItsContentWhileFound()
    {
        scene.enabled = false;
        player.AR = true;
        GameObject target = Make("Target", null, typeof(ImageTargetBehaviour), typeof(DefaultTrackableEventHandler));
        GameObject model = Make("Model", target, typeof(MeshRenderer), typeof(Collider));
        Frames(1);
        // TRACKED and EXTENDED_TRACKED both count as found, which turns on renderer and collider
        // and hides ARHelp; NOT_FOUND does the opposite. NOT_FOUND sits in the middle so each
        // check follows a state change.
        foreach (var (status, found) in new[] { (TrackableBehaviour.Status.TRACKED, true), (TrackableBehaviour.Status.NOT_FOUND, false), (TrackableBehaviour.Status.EXTENDED_TRACKED, true) })
        {
            target.GetComponent<ImageTargetBehaviour>().SetStatus(status);
            Assert.Equal((found, found, !found), (model.GetComponent<MeshRenderer>().enabled, model.GetComponent<Collider>().enabled, player.ARHelp.activeSelf));
        }
    }

    [Fact]
    public void SearchingLabelAddsADotEveryHalfSecondUpToFive()
    {
        const string searching = "در حال جستجوی تصوير هدف";
        Text label = Make("Label", null, typeof(Text), typeof(Dots)).GetComponent<Text>();
        // One dot after the first frame and two after 26 more; the label then grows to five dots
        // and wraps back to one.
        Frames(1);
        Assert.Equal(PersianCharacterPatcher.Patch(searching + "."), label.text);
        Frames(26);
        Assert.Equal(PersianCharacterPatcher.Patch(searching + ".."), label.text);
        FramesUntil(() => label.text == PersianCharacterPatcher.Patch(searching + "....."));
        FramesUntil(() => label.text == PersianCharacterPatcher.Patch(searching + "."));
    }

    [Fact]
    public void PatchShapesLettersByTheirNeighboursAndReverses()
    {
        // beh teh beh: initial, medial, final; dal then beh: dal joins nothing after it.
        Assert.Equal("\uFE90\uFE98\uFE91", PersianCharacterPatcher.Patch("\u0628\u062A\u0628"));
        // The whole string is reversed, so the leading period ends up last and the space stays
        // between the two words.
        Assert.Equal("\uFBFD\uFB58 \uFE8F\uFEA9.", PersianCharacterPatcher.Patch(".\u062F\u0628 \u067E\u06CC"));
    }
}
