/*
 * Runs game pieces frame by frame: the enemy's sight, walk, hits, hit cooldown and death, the
 * shooting targets and their base, the rotors, the loading indicators and the map button. Each
 * test builds only the objects its piece needs. It then checks positions, rotations, animation
 * states and counters after a set number of frames.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PieceTests : SceneTest
{
    /// <summary>Takes the hits that the enemy sends the player.</summary>
    class HitTaker : MonoBehaviour
    {
        /// <summary>
        /// Sums the power of every Hit message, so a test can tell that the enemy has struck and
        /// how hard.
        /// </summary>
        public int taken;
        void Hit(int power) => taken += power;
    }

    /// <summary>The enemy at the origin facing +z, its head a little up; the player far away.</summary>
    static MSPSimpleIA Enemy(out GameObject player)
    {
        player = Make("Player", null, typeof(Collider), typeof(HitTaker));
        // The player starts 20 units ahead on z, far from the enemy.
        player.transform.position = new Vector3(0, 0, 20);
        GameObject enemy = Make("Enemy", null, typeof(MSPSimpleIA), typeof(Rigidbody));
        MSPSimpleIA ai = enemy.GetComponent<MSPSimpleIA>();
        ai.IAHead = Make("Head", enemy).transform;
        ai.IAHead.localPosition = new Vector3(0, 0.3f, 0);
        ai.Avatar = Make("Avatar", enemy, typeof(Animation)).transform;
        // DeadBody is cloned at the enemy's place when it dies.
        ai.DeadBody = Make("DeadBody");
        return ai;
    }

    [Fact]
    public void EnemyIdlesUntilItSeesThePlayerThenWalksUpAndHits()
    {
        MSPSimpleIA enemy = Enemy(out GameObject player);
        Animation animation = enemy.Avatar.GetComponent<Animation>();
        GameObject wall = Make("Wall", null, typeof(Collider));
        // The wall stands between the enemy at z 0 and the player's next place at z 6, blocking
        // the enemy's view.
        wall.transform.position = new Vector3(0, 0, 3);
        Frames(5);
        player.transform.position = new Vector3(0, 0, 6);
        Frames(5);
        // With the wall up, the enemy plays its idle-shoot animation and does not move.
        Assert.True(animation.IsPlaying("PIdle2Shoot"));
        Assert.Equal(Vector3.zero, enemy.transform.position);

        wall.SetActive(false);
        // With the wall gone, the enemy walks with its walk animation at speed 1.
        Frames(2);
        Assert.True(animation.IsPlaying("PWalk2W") && animation["PWalk2W"].speed == 1);
        FramesUntil(() => player.GetComponent<HitTaker>().taken >= 4);
        // It stops near z 4.5, about 1.5 short of the player, and goes back to the idle-shoot
        // animation while it hits.
        Assert.InRange(enemy.transform.position.z, 4.4f, 4.6f);
        Assert.True(animation.IsPlaying("PIdle2Shoot"));
    }

    [Fact]
    public void EnemyTakesOneHitPerCooldownAndDiesIntoItsBody()
    {
        MSPSimpleIA enemy = Enemy(out _);
        enemy.transform.position = new Vector3(3, 0, 0);
        Frames(1);
        // The second hit falls inside the cooldown and is ignored, so health goes from 15 to 13,
        // not 11.
        enemy.Hit(2);
        enemy.Hit(2);
        Assert.Equal(13, enemy.IAHealth);
        // 53 frames outlast the cooldown, so the 20-power hit lands, removes the enemy and leaves
        // a DeadBody clone where it stood.
        Frames(53);
        enemy.Hit(20);

        Assert.Null(GameObject.Find("Enemy"));
        Assert.Equal(new Vector3(3, 0, 0), GameObject.Find("DeadBody(Clone)").transform.position);
    }

    [Fact]
    public void TargetsFaceThePlayerFallOnTheSixthHitAndResetAway()
    {
        GameObject player = Make("Player");
        player.tag = "Player";
        // The player stands 5 units along +x from the socle, so the socle turns to y 90.
        player.transform.position = new Vector3(5, 0, 0);
        GameObject socle = Make("Socle", null, typeof(TargetSocle));
        Transform[] targets = { Make("Target", socle, typeof(Target)).transform, Make("TargetMSP", socle, typeof(TargetMSP)).transform };
        // Both targets start at -90 on x; 30 frames bring them to a rotation close to identity,
        // where |w| is near 1.
        targets[0].localRotation = targets[1].localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        Frames(30);
        Assert.InRange(socle.transform.eulerAngles.y, 89.9f, 90.1f);
        foreach (Transform target in targets)
        {
            Assert.InRange(Math.Abs(target.localRotation.w), 0.9999f, 1.0001f);
            // Six hits each bring them down again to about 270 on x, that is -90.
            for (int i = 0; i < 6; i++)
                target.SendMessage("Hit", 1, SendMessageOptions.DontRequireReceiver);
        }
        Frames(30);
        foreach (Transform target in targets)
            Assert.InRange(target.localRotation.eulerAngles.x, 269, 271);

        // Moving the player 20 units away resets the hit counters of both targets to 0.
        player.transform.position = new Vector3(20, 0, 0);
        Frames(1);
        Assert.Equal(0, targets[0].GetComponent<Target>().hit + targets[1].GetComponent<TargetMSP>().hit);
    }

    [Fact]
    public void RotorsSpin()
    {
        // throttle is static on FlyC, so it stays 2 afterwards. After 50 frames the rotor's rot is
        // (20, 1, 0) and the fan has turned 50 degrees on y; Crashed(1) then drops rot.y to 0.
        FlyC.throttle = 2;
        SimpleRotate rotor = Make("Rotor", null, typeof(SimpleRotate)).GetComponent<SimpleRotate>();
        GameObject fan = Make("Fan", null, typeof(simpleRotate));
        Frames(50);
        Assert.Equal(new Vector3(20, 1, 0), rotor.rot);
        Assert.InRange(fan.transform.eulerAngles.y, 49.9f, 50.1f);
        rotor.Crashed(1);
        Frames(1);
        Assert.Equal(new Vector3(20, 0, 0), rotor.rot);
    }

    [Fact]
    public void LoadingIndicatorsFillAndSpinOnlyWhileShown()
    {
        LoadingBar bar = Make("Bar", null, typeof(LoadingBar), typeof(Image)).GetComponent<LoadingBar>();
        LoadingRot ring = Make("Ring", null, typeof(LoadingRot)).GetComponent<LoadingRot>();
        // While shown, the bar's fill is Repeat(Time.time, 1), for example 0.5 at t = 2.5, and the
        // ring turns back on z, reaching 330 after 30 frames.
        bar.Show = ring.Show = true;
        Frames(30);
        Assert.Equal(Mathf.Repeat(Time.time, 1), bar.GetComponent<Image>().fillAmount);
        Assert.InRange(ring.transform.eulerAngles.z, 329.9f, 330.1f);
        // Hiding resets the fill to 0 and the ring to no rotation within one frame.
        bar.Show = ring.Show = false;
        Frames(1);
        Assert.Equal(0, bar.GetComponent<Image>().fillAmount);
        Assert.Equal(Quaternion.identity, ring.transform.rotation);
    }

    [Fact]
    public void MapButtonOpensTheMapAtItsPlace()
    {
        GameObject map = Make("Map", null, typeof(GPS), typeof(Button));
        map.GetComponent<GPS>().LatLong = "32.6575,51.6778";
        Frames(1);
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        // The click writes the map link built from LatLong to the console, so the console is
        // captured around the click and restored before the check.
        Console.SetOut(printed);
        Click(map);
        Console.SetOut(console);
        Assert.Contains("http://maps.google.com/maps?q=32.6575,51.6778", printed.ToString());
    }
}
