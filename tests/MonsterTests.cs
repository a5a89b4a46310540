/*
 * Drives monsters and the boss inside a running game and checks their movement, shots, spawning,
 * phases and laser from their effects on positions and health. Wait(n) advances n frames. WaitFor
 * bounds each wait, so a behaviour that never starts fails the test instead of hanging it.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MonsterTests
{
    /// <summary>Walks into the normal rooms of both floors until one holds the monster.</summary>
    static MonsterScript Meet(string name)
    {
        // Searches normal rooms (kind 1) on floor 0 and then floor 1, entering each one so that
        // its monsters exist to be found.
        for (int floor = 0; floor < 2; floor++)
        {
            foreach (RoomManager room in Rooms(1, floor))
            {
                Enter(room);
                MonsterScript monster = System.Array.Find(Monsters(room), m => m.name == name);
                if (monster != null)
                {
                    return monster;
                }
            }
        }
        throw new Xunit.Sdk.XunitException("no " + name);
    }

    /// <summary>A new run with the player in floor 1's boss room.</summary>
    static MonsterScript Boss()
    {
        Begin(3);
        Enter(Room(4));
        return Monsters(Room(4))[0];
    }

    /// <summary>
    /// Advances one frame at a time until done holds, and fails once the frame limit is used up.
    /// </summary>
    static void WaitFor(System.Func<bool> done, int frames = 500)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < frames);
            Wait(1);
        }
    }

    [Fact]
    public void MonstersChaseTouchShootChargeAndJump()
    {
        Begin(3);
        // Large health keeps the player alive through every contact in this test.
        ps.health = 1000;
        MonsterScript slime = Meet("slime");
        float distance = Vector3.Distance(slime.transform.position, ps.transform.position);
        Wait(10);
        // The slime is closer after ten frames, so it chases the player.
        Assert.True(Vector3.Distance(slime.transform.position, ps.transform.position) < distance);
        WaitFor(() => ps.health < 1000);

        MonsterScript archer = Meet("archer");
        WaitFor(() => System.Array.Exists(archer.bulletobj, b => b.activeSelf));
        enemyBullet bullet = System.Array.Find(archer.bulletobj, b => b.activeSelf).GetComponent<enemyBullet>();
        // The bullet's speed matches the archer's shotspd to three decimal places.
        Assert.Equal(archer.shotspd, bullet.spd.magnitude, 3);

        MonsterScript charger = Meet("charger");
        WaitFor(() => charger.ischarger);
        Vector3 from = charger.transform.position;
        Wait(5);
        Assert.True(Vector3.Distance(charger.transform.position, from) > 0.5f);

        MonsterScript frog = Meet("frog");
        WaitFor(() => frog.jumper);
        // While jumping, the frog is parented to its jump controller, which is what moves it.
        Assert.Equal(frog.jumpcontroller.transform, frog.transform.parent);
        from = frog.transform.position;
        Wait(5);
        Assert.True(Vector3.Distance(frog.transform.position, from) > 0.5f);
    }

    [Fact]
    public void BossOrbitsSpawnsHasASecondPhaseAndDiesIntoADrop()
    {
        MonsterScript boss = Boss();
        RoomManager room = boss.roomscript;
        ps.health = 1000;
        float turn = boss.orbital.transform.eulerAngles.z;
        // Waits until the boss has spawned a monster, which also gives the orbital time to turn.
        WaitFor(() => room.monstercount > 1, 2000);
        Assert.NotEqual(turn, boss.orbital.transform.eulerAngles.z);
        Wait(20);
        // Only the size of orbitspd is checked, so either turning direction passes.
        Assert.Equal(120, Mathf.Abs(boss.orbitspd));
        Assert.Contains(Monsters(room), m => m.name == "slime");

        // This takes health exactly down to secondphasehp, which must be enough to switch the
        // animator into the second phase.
        boss.Hurt(boss.health - boss.secondphasehp);
        Assert.True(boss.anim.GetBool("secondphase"));
        // Moving the player 30 units up takes it out of reach while the boss dies.
        ps.transform.position += new Vector3(0, 30, 0);
        boss.Hurt(boss.health);
        Vector3 at = boss.transform.position;
        // A destroyed Unity object compares equal to null, so this waits out the death.
        WaitFor(() => boss == null, 30);
        // The drop lands within 0.5 of where the boss died.
        Assert.Contains(Object.FindObjectsOfType<PickUp>(), p => Vector3.Distance(p.transform.position, at) < 0.5f);
    }

    [Fact]
    public void LaserHurtsAPlayerOnItsBeamUpToTheRoomsEdge()
    {
        MonsterScript boss = Boss();
        RoomManager room = boss.roomscript;
        // Turning off the boss's own attacks and chasing leaves Laser() as the only source of
        // damage.
        boss.attack1 = boss.attack2 = boss.ischaser = false;
        boss.transform.position = room.transform.position;
        boss.SetLaserAngleToPlayer();
        // A point 3.5 straight below the centre lies on the beam. The point 4 to the side misses
        // it, and the point 6 below lies past the room's edge, so the beam does not reach it.
        foreach (var (x, y, hurt) in new[] { (0f, -3.5f, true), (4f, -3.5f, false), (0f, -6f, false) })
        {
            ps.transform.position = room.transform.position + new Vector3(x, y, 0);
            ps.health = 6;
            ps.invincibletimer = 2;
            boss.Laser();
            Wait(2);
            // A hit takes exactly one point of health.
            Assert.Equal(hurt ? 5 : 6, ps.health);
        }
        // The player directly below the boss gives an aim of 270 degrees.
        Assert.Equal(270, boss.laser.angle, 2);
        Assert.Equal(270, boss.laser.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void EnemyBulletsHurtAndPushThePlayerAndStopAtWallsUnlessPierce()
    {
        Begin(3);
        MonsterScript archer = Meet("archer");
        // Turning off its own shooting means ShootatPlayer() fires the only bullet.
        archer.isshooter = false;
        Vector3 special = Room(5).transform.position;
        // The archer always stands 6 units left of the player in the special room. At x = 3 the
        // shot lands; at x = 12 a plain shot stops before reaching the player and only a piercing
        // one lands.
        foreach (var (x, pierce, hurt) in new[] { (3f, false, true), (12f, false, false), (12f, true, true) })
        {
            ps.transform.position = special + new Vector3(x, 0, 0);
            archer.transform.position = special + new Vector3(x - 6, 0, 0);
            archer.pierceshot = pierce;
            ps.health = 6;
            ps.invincibletimer = 2;
            archer.ShootatPlayer();
            Wait(100);
            Assert.Equal(hurt ? 5 : 6, ps.health);
            // A hit pushes the player shootknockback further along +x; a miss leaves it in place.
            Assert.Equal(x + (hurt ? archer.shootknockback : 0), ps.transform.position.x - special.x, 3);
            Assert.DoesNotContain(archer.bulletobj, b => b.activeSelf);
        }
    }

    [Fact]
    public void LaserTurnsAcrossZeroAndSettlesOnItsAim()
    {
        MonsterScript boss = Boss();
        boss.attack1 = boss.attack2 = false;
        // Each pair makes the beam turn across 0/360. With (350, 360) it is expected to settle on
        // 0, since 360 % 360 is 0.
        foreach (var (from, to) in new[] { (0f, 300f), (10f, 350f), (300f, 10f), (350f, 360f) })
        {
            boss.laser.angle = from;
            boss.laserangle = to;
            Wait(100);
            Assert.Equal((int)to % 360, (int)boss.laser.angle);
            float settled = boss.laser.angle;
            Wait(3);
            // Three more frames leave the angle unchanged, so the beam stops on its aim instead of
            // swinging around it.
            Assert.Equal(settled, boss.laser.angle);
        }
    }
}
