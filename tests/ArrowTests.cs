/*
 * Tests arrow behaviour by playing the game through the static Play helpers. Shoot waits 25
 * frames, aims, fires with "lift right" and counts frames until no "arrow" is left, so each range
 * asserted on its result limits how long an arrow flies. The first test reuses one monster found
 * by Target for a plain, a piercing and a splashing shot, resetting ps flags with StatReset
 * between them. The second test measures crate hits and the mirror flight against a placed object
 * in room 5.
 */
using UnityEngine;
using Xunit;
using static Play;

public class ArrowTests
{
    /// <summary>Fires one arrow at the target and counts the frames until no arrow flies.</summary>
    static int Shoot(Component target)
    {
        // Returns one more than the number of single-frame waits: if the arrow is gone after 3
        // waits the result is 4, and if no arrow exists at the first check it is 1.
        Wait(25);
        Aim(target);
        Wait(1);
        Do("lift right");
        int frames = 1;
        for (; Count("arrow") > 0; frames++)
        {
            Wait(1);
        }
        return frames;
    }

    /// <summary>
    /// Enters each room of Rooms(1) in turn until one holds a monster tagged "monster"; returns
    /// null when none does, and the test using it then throws.
    /// </summary>
    static MonsterScript Target()
    {
        foreach (RoomManager room in Rooms(1))
        {
            Enter(room);
            MonsterScript monster = System.Array.Find(Monsters(room), m => m.gameObject.tag == "monster");
            if (monster != null)
            {
                return monster;
            }
        }
        return null;
    }

    [Fact]
    public void ArrowsHurtAndPushMonstersAndPierceAndSplashChangeTheirFlight()
    {
        Begin(3);
        ps.health = 1000;
        MonsterScript monster = Target();
        // Facing left, as a chaser turns with the player on its left, it is pushed along the flight
        // all the same.
        Vector3 at = monster.transform.position;
        monster.ischaser = false;
        monster.transform.position = ps.transform.position + new Vector3(4, 0, 0);
        monster.transform.eulerAngles = monster.walkrotation;
        float health = monster.health, x = monster.transform.position.x;
        // The result must be 2 to 35, so the arrow has to leave within 34 waits.
        Assert.InRange(Shoot(monster), 2, 35);
        Wait(5);
        Assert.Equal(health - 1, monster.health);
        Assert.Equal(0.1f, monster.knockbacktimermax);
        // The hit must push the monster between 0.5 and 1.5 units toward +x, the flight's
        // direction from ps.
        Assert.InRange(monster.transform.position.x - x, 0.5f, 1.5f);
        // The monster goes back to where Target found it before the piercing shot.
        monster.transform.position = at;

        ps.pierce = true;
        ps.StatReset();
        // A piercing arrow must stay in flight for 40 to 43 frames, and the monster still loses
        // exactly one more health, 2 in all.
        Assert.InRange(Shoot(monster), 40, 43);
        Assert.Equal(health - 2, monster.health);

        ps.pierce = false;
        ps.splash = true;
        ps.StatReset();
        Wait(25);
        Aim(monster);
        Wait(1);
        Do("lift right");
        // Waits for the splash shot's hit, when health drops below health - 2; one frame later
        // four arrows must exist.
        while (monster.health == health - 2)
        {
            Wait(1);
        }
        Wait(1);
        Assert.Equal(4, Count("arrow"));
    }

    [Fact]
    public void PierceghostPassesCratesAndMirrorTurnsAtTheRoomWall()
    {
        Begin(3);
        RoomManager special = Room(5);
        Enter(special, -2, 3);
        crateScript far = special.roomobj.transform.GetChild(0).GetComponent<crateScript>();
        crateScript near = special.roomobj.transform.GetChild(2).GetComponent<crateScript>();
        Shoot(near);
        // Shoots near, child 2 of the room, with far, child 0, behind it.
        Assert.Equal((1, 2), (near.breakcount, far.breakcount));
        ps.pierceghost = true;
        ps.StatReset();
        Shoot(near);
        // With pierceghost the second shot lowers both counts by one, from (1, 2) to (0, 1), so
        // the arrow went on past near and also hit far.
        Assert.Equal((0, 1), (near.breakcount, far.breakcount));

        Enter(special, 4, 0);
        GameObject wall = new GameObject("target");
        wall.transform.position = special.transform.position + new Vector3(9, 0, 0);
        // A bare object 9 units right of the room's centre serves as the aim point; the plain shot
        // lasts 15 to 25 frames and the mirrored one 55 to 65.
        Assert.InRange(Shoot(wall.transform), 15, 25);
        ps.mirrorshot = true;
        ps.StatReset();
        Assert.InRange(Shoot(wall.transform), 55, 65);
    }
}
