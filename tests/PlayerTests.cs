/*
 * Feeds stick input and commands through Do() and checks the player's walking, aiming, firing,
 * room entry, damage, death and restart, and the music. Wait(n) steps n frames, and the music test
 * treats 50 frames as one second.
 */
using UnityEngine;
using Xunit;
using static Play;

public class PlayerTests
{
    [Fact]
    public void LeftStickWalksThePlayerAndLiftingStopsHim()
    {
        Begin();
        Do("left 1 0");
        Wait(50);
        // Fifty frames of input to the right bring the player to x = 5.
        Assert.Equal(5, ps.transform.position.x, 2);
        Assert.True(ps.anim.GetBool("moving"));
        Do("lift left");
        Wait(20);
        // After the stick is lifted, x stays at 5, so the player stops at once instead of sliding.
        Assert.Equal(5, ps.transform.position.x, 2);
        Assert.False(ps.anim.GetBool("moving"));
    }

    [Fact]
    public void RightStickShowsAndTurnsTheBowAndFiresAtTheReloadRate()
    {
        Begin();
        Do("right 0 1");
        Wait(1);
        Assert.True(ps.bow.activeSelf);
        // Stick (0, 1) points the bow at 90 degrees, and (-1, 0) at 180.
        Assert.Equal(90, ps.bow.transform.eulerAngles.z, 2);
        Do("right -1 0");
        Wait(100);
        Assert.Equal(180, ps.bow.transform.eulerAngles.z, 2);
        // About one shot every reloadmax seconds, 0.4, in 2 seconds.
        int shots = ps.arrowcount;
        Assert.InRange(shots, 4, 6);
        ps.doubleshot = true;
        while (ps.arrowcount == shots)
        {
            Wait(1);
        }
        // With doubleshot set, the next shot adds two arrows to the count.
        Assert.Equal(shots + 2, ps.arrowcount);
        Do("lift right");
        // The bow hides as soon as the stick is lifted.
        Assert.False(ps.bow.activeSelf);
    }

    [Fact]
    public void WalkingIntoARoomWakesItMarksTheMinimapAndMovesTheCamera()
    {
        Begin(3);
        // Cell 4 * 11 + 5 is (4, 5), the room directly above the centre start cell (5, 5), which
        // walking up reaches.
        RoomManager room = Scene.floors[0].mapobj.transform.GetChild(4 * 11 + 5).GetChild(0).GetComponent<RoomManager>();
        Assert.False(room.roomobj.activeSelf);
        Do("left 0 1");
        Wait(100);
        Assert.True(room.entered);
        Assert.True(room.roomobj.activeSelf);
        Assert.NotEmpty(Monsters(room));
        Assert.True(ps.camnewpos == room.transform.position);
        string[] minimap = Show().Split("\n");
        Assert.Equal(".....@?....", minimap[7]);
        Assert.Equal(".....?.....", minimap[8]);
        Do("lift left");
        Wait(100);
        // Once the player stands still, the camera rests a third of the way from the room centre
        // toward the player on y.
        Assert.Equal(room.transform.position.y + (ps.transform.position.y - room.transform.position.y) / 3, Camera.main.transform.position.y, 2);

    }

    [Fact]
    public void HitsTakeShieldsFirstThenHealthAndDeathEndsTheRunUntilNewgame()
    {
        Begin(3);
        RoomManager special = Room(5);
        Enter(special);
        Vector3 spikes = special.transform.position + new Vector3(6, -3, 0);
        ps.shieldhp = 1;
        ps.invincibletimer = 2;
        // Each step hits the spikes once after the given number of frames. The first hit only uses
        // up the shield, the hit ten frames later does nothing, and the hit sixty frames after
        // that costs one health.
        foreach (var (frames, shield, health) in new[] { (1, 0, 6), (10, 0, 6), (60, 0, 5) })
        {
            Wait(frames);
            ps.transform.position = spikes;
            Wait(1);
            Assert.Equal((shield, health), (ps.shieldhp, ps.health));
            ps.transform.position = spikes + new Vector3(0, 2, 0);
            Wait(1);
        }
        var log = new System.IO.StringWriter();
        System.IO.TextWriter stderr = System.Console.Error;
        // Sends stderr to a buffer so the game-over message can be checked, then restores the real
        // stream after the death.
        System.Console.SetError(log);
        ps.health = 1;
        Wait(60);
        ps.transform.position = spikes;
        Wait(60);
        System.Console.SetError(stderr);
        Assert.False(ps.gameObject.activeSelf);
        Assert.True(Scene.gameover.activeSelf);
        Assert.Contains("ad would show", log.ToString());
        Assert.Contains("GAME OVER", Show());

        playerscript old = ps;
        Do("newgame");
        Assert.NotSame(old, ps);
        // Starting a new game destroys the old player, which Unity's null comparison shows.
        Assert.True(old == null);
        Assert.Equal(6, ps.health);
        Assert.False(Scene.gameover.activeSelf);
    }

    [Fact]
    public void MusicPlaysTrackAfterTrackAndTheBossRoomPlaysBossMusic()
    {
        Begin(3);
        AudioSource music = Camera.main.transform.GetChild(0).GetComponent<AudioSource>();
        AudioClip first = music.clip;
        Assert.True(music.isPlaying);
        // Stops five frames before the first clip ends and checks again five frames after, so the
        // step to the next track is seen without a gap.
        Wait((int)(first.length * 50) - 5);
        Assert.True(music.isPlaying);
        Wait(10);
        Assert.True(music.isPlaying);
        Assert.StartsWith("track", music.clip.name);
        Enter(Room(4));
        Assert.Equal("bosstrack", music.clip.name);
    }
}
