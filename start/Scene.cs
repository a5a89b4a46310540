// Builds in code what the game's scene and prefabs hold, in place of Unity's scene and prefab files.
// Every sprite and sound is a named blank placeholder. Prefabs are kept under an inactive holder,
// so they never run themselves.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static fields hold the built objects, so Game can reach the player, sticks, hearts, floors and
/// game-over screen without searching the scene.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Spacing between room cells in a floor's 11 by 11 grid. Rooms are 18 by 10, so neighbouring
    /// rooms leave a gap of 2 units on each axis.
    /// </summary>
    public const float cellwidth = 20, cellheight = 12;
    public static GameObject prefabs, gameover;
    public static playerscript player;
    public static LeftJoystick left;
    public static RightJoystick right;
    public static healthdisplay hearts;
    public static MapManager[] floors;
    public static GameObject[] items, pickups;

    public static void Build()
    {
        // The holder is made first because Item, Pickup, Monster, Room, ArrowPrefab and Tile all
        // parent their objects under it.
        prefabs = Obj("prefabs", null);
        prefabs.SetActive(false);
        GameObject ui = Obj("ui", null);

        // The MainCamera tag is what lets Camera.main, used by Game.Show, find this camera.
        GameObject camera = Obj("camera", null, 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        // Music must stay the camera's first child, since Show reads the music from child 0.
        GameObject music = Obj("music", camera);
        music.AddComponent<AudioSource>();
        musicManager musicman = music.AddComponent<musicManager>();
        // Sound's second argument is the clip length in seconds.
        musicman.clips = new[] { Sound("track1", 20), Sound("track2", 25) };
        musicman.bossclips = new[] { Sound("bosstrack", 30) };

        // Pickup takes coins, keys, health and shields in that order. The resulting array of coin,
        // key, heart and shield is the drop table shared by monsters, rooms, crates, chests and
        // the shop.
        pickups = new[] { Pickup("coin", 1, 0, 0, 0), Pickup("key", 0, 1, 0, 0), Pickup("heart", 0, 0, 2, 0), Pickup("shieldpickup", 0, 0, 0, 2) };
        var list = new List<GameObject>();
        // Every item is added to list in the order of these calls, which fixes its index in items
        // and in the checklist.
        PowerUp Item(string name, string description)
        {
            GameObject g = Obj(name, prefabs);
            Look(g);
            Circle(g, 0.4f, true);
            PowerUp p = g.AddComponent<PowerUp>();
            p.description = description;
            list.Add(g);
            return p;
        }
        PowerUp heartcontainer = Item("heartcontainer", "Health up");
        heartcontainer.maxhealthgain = 1;
        heartcontainer.healthgain = 2;
        Item("sword", "Damage up").dmggain = 0.5f;
        Item("boots", "Speed up").speedgain = 1;
        Item("scope", "Range up").rangegain = 0.2f;
        PowerUp quiver = Item("quiver", "Fire rate up");
        quiver.atkratemultiplier = 0.8f;
        quiver.atkrategain = 0.02f;
        Item("feather", "Shot speed up").shotspdgain = 3;
        Item("hammer", "Knockback up").knockbackgain = 1;
        PowerUp purse = Item("purse", "Supplies");
        purse.coingain = 5;
        purse.keygain = 1;
        purse.shieldgain = 2;
        Item("redpill", "Red pill").redpill = true;
        Item("bluepill", "Blue pill").bluepill = true;
        Item("piercer", "Piercing shots").pierce = true;
        Item("ghostarrows", "Ghost arrows").pierceghost = true;
        Item("twinbow", "Double shot").doubleshot = true;
        Item("wings", "Flight").flight = true;
        Item("bombarrows", "Splash").splash = true;
        Item("mirror", "Mirror shots").mirrorshot = true;
        PowerUp orbitalitem = Item("orbital", "Orbital");
        orbitalitem.orbital = true;
        Item("map", "Map").map = true;
        PowerUp firearrows = Item("firearrows", "Fire arrows");
        firearrows.arrowchange = true;
        firearrows.arrowchoice = 1;
        // The three power items are made last, so they are the final three entries of items.
        var powers = new GameObject[3];
        string[] powernames = { "potion", "bigpotion", "dashboots" };
        for (int i = 0; i < 3; i++)
        {
            PowerUp power = Item(powernames[i], "Power " + (i + 1));
            power.activeitem = true;
            power.powerno = i + 1;
            powers[i] = power.gameObject;
        }
        items = list.ToArray();
        // The checklist gets one entry per item, all zero at the start.
        Obj("checklist", null).AddComponent<Itemchecklist>().itemchecklist = new int[items.Length];
        GameObject ads = Obj("ads", null);

        // Monsters. A clip runs while its bool is true and calls the methods an animation would.
        MonsterScript slime = Monster("slime", "monster", 3, 0.5f);
        // The monsters below share Monster's defaults and set only what differs.
        slime.ischaser = true;
        slime.spd = 1.5f;
        slime.isthereattackanim = true;
        slime.attackanimdist = 1.5f;
        // A clip is given as name, length in seconds, looping, then (time, method, argument)
        // events. Here WalkSound fires at 0.25 s of each 0.5 s loop, twice a second.
        slime.anim.AddClip("moving", 0.5f, true, (0.25f, "WalkSound", null));
        // The sensor is a child trigger of radius 4 that points back to the slime.
        GameObject sensor = Obj("sensor", slime.gameObject);
        Circle(sensor, 4, true);
        sensor.AddComponent<monsterSensor>().monster = slime;

        MonsterScript archer = Monster("archer", "monster", 4, 0.5f);
        archer.isshooter = true;
        archer.shotspd = 4;
        // Each shooter gets its own pool of inactive bullets; the archer has five.
        Bullets(archer, 5);
        archer.anim.AddClip("attackshoot", 0.6f, false, (0.3f, "ShootatPlayer", null), (0.6f, "ShootEnded", null));

        MonsterScript spitter = Monster("spitter", "monster", 4, 0.5f);
        spitter.ischaser = true;
        spitter.spd = 1;
        spitter.isshooter = true;
        // shootdir and shootdirx are opposite horizontal vectors of length 4.
        spitter.shootdir = new[] { new Vector2(4, 0) };
        spitter.shootdirx = new[] { new Vector2(-4, 0) };
        Bullets(spitter, 4);
        spitter.anim.AddClip("moving", 0.5f, true, (0.25f, "WalkSound", null));
        spitter.anim.AddClip("attackshoot", 0.5f, false, (0.3f, "BulletXDirectionShoot", null), (0.5f, "ShootEnded", null));

        // The charger is tagged monsterwithnoknockback, so arrow hurts it but pushes only objects
        // tagged monster.
        MonsterScript charger = Monster("charger", "monsterwithnoknockback", 5, 0.6f);
        charger.attack1 = true;
        charger.attack1max = 3;
        charger.chargespd = 6;
        charger.anim.AddClip("attack1", 1.2f, false, (0.2f, "Charge", null), (0.9f, "ChargeEnd", null), (1.2f, "attack1End", null));

        MonsterScript frog = Monster("frog", "monster", 4, 0.5f);
        frog.attack1 = true;
        frog.attack1max = 2;
        frog.jumpspd = 6;
        frog.jumpcontroller = Obj("jumpcontroller", frog.gameObject);
        frog.anim.AddClip("attack1", 1, false, (0, "SetJumpPos", null), (0, "SetJumpControllerasParent", null), (0.1f, "JumpStart", null), (0.8f, "JumpEnd", null), (1, "attack1End", null));

        MonsterScript sleeper = Monster("sleeper", "monster", 5, 0.5f);
        sleeper.awakeable = true;
        // Four entries are made here and all are left as zero vectors.
        sleeper.shootdir = new Vector2[4];
        Bullets(sleeper, 8);
        sleeper.anim.AddClip("awake", 2, true, (1, "ShootRandomonCircle", null), (2, "ShootRandominCircle", null));

        // The boss's script sits on child 0 of its root; its orbs are parts of it.
        GameObject bossroot = Obj("bossroot", prefabs);
        // The boss's script sits on child 0 of bossroot, and bossroot is the object the boss room
        // holds as its monster.
        MonsterScript boss = Monster("boss", "monsterwithnoknockback", 24, 1.2f);
        boss.transform.SetParent(bossroot.transform, false);
        boss.ischaser = true;
        boss.spd = 0.5f;
        boss.attack1 = true;
        boss.attack2 = true;
        boss.attack1max = 3;
        boss.attack2chance = 40;
        boss.secondphase = true;
        boss.secondphasehp = 12;
        boss.dropchance = 101;
        boss.orbit = true;
        boss.orbitspd = 60;
        // Each orb is tagged monsterpart and sits under orbital under the boss, so an arrow that
        // hits an orb finds the boss's MonsterScript through GetComponentInParent and hurts the
        // boss.
        boss.orbital = Obj("orbital", boss.gameObject);
        for (int i = 0; i < 2; i++)
        {
            // The two orbs face each other, 2.5 units to each side.
            GameObject orb = Obj("bossorb", boss.orbital, i == 0 ? 2.5f : -2.5f, 0, "monsterpart");
            Look(orb);
            Circle(orb, 0.4f, false);
        }
        // New monsters appear 2 units below the boss.
        boss.spawnpos = Obj("spawnpos", boss.gameObject, 0, -2).transform;
        boss.spawnmobprefab = new[] { slime.gameObject };
        boss.laserspd = 45;
        var lasers = new LaserScript[5];
        for (int i = 0; i < 5; i++)
        {
            lasers[i] = Obj("laser", boss.gameObject).AddComponent<LaserScript>();
            // Angles follow LaserScript's scheme. Laser 0 is at 0, pointing left; lasers 1 to 4
            // are at 45, 135, 225 and 315, the four diagonals.
            lasers[i].angle = i == 0 ? 0 : i * 90 - 45;
        }
        (boss.laser, boss.laser2, boss.laser3, boss.laser4, boss.laser5) = (lasers[0], lasers[1], lasers[2], lasers[3], lasers[4]);
        boss.Laseraud = boss.gameObject.AddComponent<AudioSource>();
        boss.Laseraud.clip = Sound("lasersound", 0.5f);
        boss.shootrange = 3;
        boss.shootdir = new Vector2[8];
        boss.shootdir2 = new Vector2[4];
        for (int i = 0; i < 8; i++)
        {
            // Eight directions 45 degrees apart, each of length 3: i = 0 gives (3, 0) and i = 2
            // gives (0, 3).
            boss.shootdir[i] = new Vector2(Mathf.Cos(i * Mathf.PI / 4), Mathf.Sin(i * Mathf.PI / 4)) * 3;
            // Odd i are the diagonals. shootdir2[i / 2] gets them at 1.5 times the length: i = 1
            // fills index 0 with about (3.18, 3.18), and i = 7 fills index 3.
            if (i % 2 == 1)
            {
                boss.shootdir2[i / 2] = boss.shootdir[i] * 1.5f;
            }
        }
        // The boss has 16 bullets.
        Bullets(boss, 16);
        boss.anim.AddClip("moving", 1, true, (0.5f, "WalkSound", null));
        boss.anim.AddClip("attack1", 2, false, (0, "SetLaserAngleToPlayer", null), (0.5f, "LaserSound", null), (1, "Laser", null), (2, "attack1End", null));
        boss.anim.AddClip("attack2", 2, false, (0.3f, "SpawnMobs", null), (0.5f, "OrbitChangeSpd", 120), (0.6f, "OrbitDirection", 50), (1, "Shoot", null), (2, "attack2End", null));
        boss.anim.AddClip("secondphase", 3, true, (0.2f, "SetLaserAngleCloseToPlayer", null), (1, "Laser1withoutangle", null), (1.2f, "Laser2", null),
            (1.4f, "Laser3", null), (1.6f, "Laser4", null), (1.8f, "Laser5", null), (2.2f, "Shoot2", null), (2.6f, "ShootRandominCircle", null));

        // Rooms, shared by both floors; MapManager gives them its colours.
        RoomManager startroom = Room("startroom");
        // A room with several monsters gets three spawn points; see Room.
        RoomManager room1 = Room("room1", slime.gameObject, archer.gameObject, sleeper.gameObject);
        RoomManager room2 = Room("room2", spitter.gameObject, charger.gameObject, frog.gameObject);
        // The rock sits inside roomobj and is tagged wall. Arrows stop on it unless pierceghost is
        // set, and enemy bullets stop unless pierce is set.
        GameObject rock = Obj("rock", room2.roomobj, 0, 1, "wall");
        rock.layer = 8;
        Look(rock);
        Box(rock, 1, 1, false);
        RoomManager itemroom = Room("itemroom");
        itemRoom itemroomscript = itemroom.gameObject.AddComponent<itemRoom>();
        itemroomscript.objpos = Obj("objpos", itemroom.gameObject);
        // The item room is given every item, the three powers included.
        itemroomscript.items = items;
        RoomManager shop = Room("shop");
        shopManager shopscript = shop.gameObject.AddComponent<shopManager>();
        // The range ..^3 leaves out the last three items, the powers, so the shop never offers
        // them.
        shopscript.itemprefabs = items[..^3];
        shopscript.dropsprefab = pickups;
        shopscript.objpos = Obj("objpos", shop.gameObject, -3, 0);
        shopscript.objpos2 = Obj("objpos2", shop.gameObject, 3, 0);
        RoomManager bossroom = Room("bossroom", bossroot);
        bossroom.boss = true;
        // The boss room drops from the full item list, not from the pickups.
        bossroom.drops = items;
        RoomManager special = Room("special");
        for (int i = 0; i < 2; i++)
        {
            // Two crates stand at x = -6 and x = -4, 3 units up. Each arrow that hits one lowers
            // its breakcount.
            GameObject crate = Obj("crate", special.roomobj, -6 + 2 * i, 3, "crate");
            crate.layer = 9;
            Look(crate);
            Box(crate, 1, 1, false);
            crate.AddComponent<Animator>().AddClip("break", 0.3f, false, (0.3f, "DestroySelf", null));
            crateScript crates = crate.AddComponent<crateScript>();
            crates.drops = pickups;
            crates.dropchance = 60;
            // The first chest is the keychest at x = -3. Only the second, plain chest at x = 3 has
            // dontneedkey set.
            GameObject chest = Obj(i == 0 ? "keychest" : "chest", special.roomobj, i == 0 ? -3 : 3, -2, "chest");
            Look(chest);
            Box(chest, 1, 1, false);
            Animator chestanim = chest.AddComponent<Animator>();
            chestanim.AddClip("break", 0.3f, false, (0.3f, "ChestOpen", null));
            chestanim.AddClip("chestopen", 0.5f, false, (0.5f, "itemDrop", null));
            keyBox box = chest.AddComponent<keyBox>();
            box.dontneedkey = i == 1;
            box.drops = pickups;
            box.dropchance = 101;
            box.dropchance2 = 50;
            box.droppos = Obj("droppos", chest, 0, -1);
        }
        // The spikes are a 1 by 1 trigger in the room's lower right.
        GameObject spikes = Obj("spikes", special.roomobj, 6, -3);
        Look(spikes);
        Box(spikes, 1, 1, true);
        spikes.AddComponent<spikeScript>();

        // The player, with two arrow prefabs: the root carries the body, child 0 the arrow.
        GameObject p = Obj("player", null, 0, 0, "Player");
        SpriteRenderer body = Look(p);
        // The player's root has a physics body and a solid collider of radius 0.4.
        p.AddComponent<Rigidbody2D>();
        Circle(p, 0.4f, false);
        Animator playeranim = p.AddComponent<Animator>();
        // Both death events fire at 1 s, ShowAd listed before Death.
        playeranim.AddClip("death", 1, false, (1, "ShowAd", null), (1, "Death", null));
        playeranim.AddClip("moving", 0.4f, true, (0.2f, "WalkSound", null));
        // The player object is tagged Player, the tag that enemyBullet and ladderScript check;
        // LaserScript finds the player through FindObjectOfType.
        player = p.AddComponent<playerscript>();
        player.legleft = Obj("legleft", p, -0.2f, -0.4f);
        player.legright = Obj("legright", p, 0.2f, -0.4f);
        // The body and both legs are listed as the player's sprites.
        player.playersprite = new[] { body, Look(player.legleft), Look(player.legright) };
        player.normcolor = Color.white;
        player.hurtcolor = new Color(1, 0.3f, 0.3f);
        player.bow = Obj("bow", p);
        Look(player.bow);
        // Arrows start 0.8 ahead of the bow. Two more points sit 0.25 to either side of its axis.
        player.arrowpos = Obj("arrowpos", player.bow, 0.8f, 0);
        player.arrowposdleft = Obj("arrowposdleft", player.bow, 0.8f, 0.25f);
        player.arrowposdright = Obj("arrowposdright", player.bow, 0.8f, -0.25f);
        // The bow starts hidden. RightJoystick shows it while pressed, and Show reports its angle
        // only while it is active.
        player.bow.SetActive(false);
        player.band1 = Obj("band1", p, -0.3f, 0.1f);
        player.band2 = Obj("band2", p, -0.3f, -0.1f);
        player.band11 = Obj("band11", p, 0.3f, 0.1f);
        player.band22 = Obj("band22", p, 0.3f, -0.1f);
        player.orbital = Obj("orbital", p);
        player.orb = new[] { Obj("orb", player.orbital, 1.5f, 0) };
        Look(player.orb[0]);
        player.orb[0].SetActive(false);
        // Index 0 of arrowchoice is the plain arrow prefab and index 1 the firearrow prefab.
        player.arrowchoice = new[] { ArrowPrefab("arrow"), ArrowPrefab("firearrow") };
        player.walkaud = p.AddComponent<AudioSource>();
        player.walkclip = new[] { Sound("step1", 0.2f), Sound("step2", 0.2f) };
        player.shootaud = p.AddComponent<AudioSource>();
        player.shootaud.clip = Sound("shoot", 0.2f);
        player.arrowimpactaud = p.AddComponent<AudioSource>();
        player.arrowimpactaud.clip = Sound("impact", 0.2f);
        player.movspd = 5;
        player.reloadmax = 0.4f;
        player.arrowspdmultiplier = 10;
        player.playerdmg = 1;
        player.knockback = 1;
        player.range = 0.8f;
        // Health 6 against a maxhealth of 3 is full health in Show's terms, 6/6.
        player.health = 6;
        player.maxhealth = 3;
        player.maxcoins = 99;
        player.maxkeys = 9;
        player.maxmana = 6;
        player.invincibletimermax = 1;
        // The icons, powerprefab and powermanacost share one order: potion costs 3, bigpotion 5
        // and dashboots 1.
        player.powerimages = new[] { new Sprite { name = "potionicon" }, new Sprite { name = "bigpotionicon" }, new Sprite { name = "dashicon" } };
        player.powerprefab = powers;
        player.powermanacost = new[] { 3, 5, 1 };
        player.adman = ads.AddComponent<AdScript>();
        // The game-over screen starts inactive. Game accepts newgame only while it is shown.
        gameover = Obj("gameover", ui);
        gameover.SetActive(false);
        player.gameoverobject = gameover;

        // The HUD and the two sticks.
        hearts = Obj("hearts", ui, 100, 1000).AddComponent<healthdisplay>();
        // Twelve heart slots are placed 40 units apart in x; Show lists the active ones.
        hearts.ps = player;
        hearts.heart = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            hearts.heart[i] = Obj("heart", hearts.gameObject, 40 * i, 0);
            hearts.heart[i].AddComponent<Image>();
        }
        // These sprite names are what Show prints for each heart.
        hearts.blackheartsprite = new Sprite { name = "heart" };
        hearts.halfheartsprite = new Sprite { name = "halfheart" };
        hearts.whiteheartsprite = new Sprite { name = "emptyheart" };
        hearts.shieldfullsprite = new Sprite { name = "shield" };
        hearts.shieldhalfsprite = new Sprite { name = "halfshield" };
        Text Label(string name) => Obj(name, ui).AddComponent<Text>();
        player.cointxt = Label("coins");
        player.keytxt = Label("keys");
        player.powertxt = Label("powertext");
        player.manatxt = Label("mana");
        player.manacosttxt = Label("manacost");
        player.powimg = Obj("powerimage", ui).AddComponent<Image>();
        // Both sticks are 200 by 200, centred 150 above the bottom, one near each side of the
        // screen; Game.Touch scales its offsets by their half size of 100.
        left = Stick<LeftJoystick>("leftstick", ui, 150);
        right = Stick<RightJoystick>("rightstick", ui, Screen.width - 150);
        // Only the right stick stays fixed in place.
        right.joystickStaysInFixedPosition = true;
        player.leftJoystick = left;
        player.rightJoystick = right;

        // Two floors, each with its own colours and ladder.
        floors = new MapManager[2];
        // Two floors are built. Each gets its own colours, ladder, grid and minimap, while both
        // use the same room prefabs.
        for (int n = 0; n < 2; n++)
        {
            // Floor roots are 400 apart in x. A floor's 11 cells span 220 units, so the two grids
            // never overlap.
            GameObject f = Obj("floor" + (n + 1), null, 400 * n, 0);
            MapManager map = f.AddComponent<MapManager>();
            map.playertransform = p.transform;
            map.doorcolor = new Color(0.5f, 0.3f, n * 0.5f);
            map.floorcolor = new Color(0.6f, 0.6f, 0.4f + n * 0.3f);
            map.exteriorcolor = new Color(0.2f, 0.2f, 0.2f + n * 0.3f);
            map.exterior2color = new Color(0.1f, 0.1f, 0.1f + n * 0.3f);
            map.startroom = startroom.gameObject;
            map.roomprefabs = new[] { room1.gameObject, room2.gameObject };
            map.itemroomsprefabs = new[] { itemroom.gameObject };
            map.shopprefabs = new[] { shop.gameObject };
            map.bossroomprefabs = new[] { bossroom.gameObject };
            map.specialroomprefabs = new[] { special.gameObject };
            // Tile runs again for each floor, so each floor has its own minimap tile prefabs.
            map.smallmap = Tile("smallroom");
            map.smallboss = Tile("smallboss");
            map.smallitem = Tile("smallitem");
            map.smallshop = Tile("smallshop");
            // The ladder starts inactive under its floor.
            map.ladder = Obj("ladder", f);
            Look(map.ladder);
            Box(map.ladder, 1, 1, true);
            map.ladder.AddComponent<ladderScript>();
            map.ladder.SetActive(false);
            map.mapobj = Obj("map", f);
            map.smallmapobj = Obj("minimap", ui, 1700, 950);
            map.smallmapobj.AddComponent<SmallMapManager>();
            // 121 cells, 11 by 11. Cell i is column i % 11 and row i / 11, at world offset
            // ((column - 5) * 20, (5 - row) * 12). i = 0 lands at (-100, 60), and i = 60, which is
            // 5 * 11 + 5, lands on the floor's origin; that is the cell ladderScript uses as the
            // start room.
            for (int i = 0; i < 121; i++)
            {
                Obj("empty", Obj("cell", map.mapobj, (i % 11 - 5) * cellwidth, (5 - i / 11) * cellheight), 0, 0);
                // Each minimap cell is placed at (column * 10, -row * 10) and holds, as child 0, a
                // hidden copy of the room tile, which Show reads.
                GameObject hidden = Object.Instantiate(map.smallmap, Obj("cell", map.smallmapobj, i % 11 * 10, -(i / 11) * 10).transform, false);
                hidden.SetActive(false);
            }
            floors[n] = map;
        }
        // Two floors in mapman let ladderScript move the player from the first floor to the
        // second; it moves no one past the second.
        player.mapman = floors;
    }

    /// <summary>
    /// With a null parent the object stays at the scene root. The position is set locally after
    /// parenting, so x and y are relative to the parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// The sprite takes the object's name, and that name is what Show prints for anything in view.
    /// </summary>
    static SpriteRenderer Look(GameObject g)
    {
        SpriteRenderer r = g.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite { name = g.name };
        return r;
    }

    static void Circle(GameObject g, float radius, bool trigger)
    {
        CircleCollider2D c = g.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
    }

    static void Box(GameObject g, float width, float height, bool trigger)
    {
        PolygonCollider2D c = g.AddComponent<PolygonCollider2D>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
    }

    static AudioClip Sound(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>
    /// Drag 5 gives every pickup a Rigidbody2D with strong damping.
    /// </summary>
    static GameObject Pickup(string name, int coins, int keys, int health, int shields)
    {
        GameObject g = Obj(name, prefabs);
        Look(g);
        Circle(g, 0.3f, true);
        g.AddComponent<Rigidbody2D>().drag = 5;
        PickUp p = g.AddComponent<PickUp>();
        (p.coingain, p.keygain, p.healthgain, p.shieldgain) = (coins, keys, health, shields);
        return g;
    }

    /// <summary>
    /// The root carries the body and child 0, arrowhead, carries the arrow script. arrow treats a
    /// root with no parent as flying, and a disabled box collider sits beside its active circle
    /// trigger.
    /// </summary>
    static GameObject ArrowPrefab(string name)
    {
        GameObject g = Obj(name, prefabs);
        Look(g);
        g.AddComponent<Rigidbody2D>();
        GameObject head = Obj("arrowhead", g);
        head.AddComponent<arrow>();
        Circle(head, 0.2f, true);
        Box(head, 0.6f, 0.2f, true);
        head.GetComponent<PolygonCollider2D>().enabled = false;
        return g;
    }

    /// <summary>
    /// Defaults shared by every monster: 1 damage, drops from pickups at 40, and a 0.4 s death clip
    /// that calls DestroySelf.
    /// </summary>
    static MonsterScript Monster(string name, string tag, float health, float radius)
    {
        GameObject g = Obj(name, prefabs, 0, 0, tag);
        SpriteRenderer look = Look(g);
        g.AddComponent<Rigidbody2D>();
        Circle(g, radius, false);
        Animator anim = g.AddComponent<Animator>();
        anim.AddClip("death", 0.4f, false, (0.4f, "DestroySelf", null));
        MonsterScript m = g.AddComponent<MonsterScript>();
        m.anim = anim;
        m.health = health;
        m.dmg = 1;
        m.shootrange = 2;
        m.shootknockback = 0.5f;
        m.shootattackrate = 2;
        m.rotateleftright = true;
        m.walkrotation = new Vector3(0, 180, 0);
        m.hurtablesprite = new[] { look };
        m.colorofsprite = new[] { Color.white };
        m.hurtcolor = new Color(1, 0, 0);
        m.walkaud = g.AddComponent<AudioSource>();
        m.walkclip = new[] { Sound("monsterstep", 0.2f) };
        m.drops = pickups;
        m.dropchance = 40;
        return m;
    }

    /// <summary>
    /// Pooled bullets stay children of the pool and start inactive; enemyBullet sets each one
    /// inactive again when it hits or runs out of range.
    /// </summary>
    static void Bullets(MonsterScript m, int count)
    {
        m.bulletpool = Obj("bullets", m.gameObject);
        m.bulletobj = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            GameObject b = Obj("bullet", m.bulletpool);
            Look(b);
            b.AddComponent<Rigidbody2D>();
            Circle(b, 0.2f, true);
            b.AddComponent<enemyBullet>();
            b.SetActive(false);
            m.bulletobj[i] = b;
        }
    }

    /// <summary>A room 18 by 10 with a trigger over it, walls on its edges and a door in each.</summary>
    static RoomManager Room(string name, params GameObject[] monsters)
    {
        GameObject g = Obj(name, prefabs);
        // The trigger covers the whole 18 by 10 room.
        Box(g, 18, 10, true);
        RoomManager r = g.AddComponent<RoomManager>();
        r.floorsprite = Look(Obj("floor", g));
        r.exteriorsprite = Look(Obj("exterior", g));
        r.exterior2sprite = Look(Obj("exterior2", g));
        GameObject[] doors = new GameObject[4], closed = new GameObject[4];
        string[] sides = { "up", "down", "left", "right" };
        for (int i = 0; i < 4; i++)
        {
            // Up and down doors sit at y = 5 and y = -5, left and right at x = -9 and x = 9: the
            // middle of each edge.
            float x = i < 2 ? 0 : i == 2 ? -9 : 9, y = i == 0 ? 5 : i == 1 ? -5 : 0;
            Look(doors[i] = Obj("door" + sides[i], g, x, y));
            Look(closed[i] = Obj("close" + sides[i], g, x, y));
            // Walls are tagged roomwall, 18 by 1 across the top and bottom and 1 by 10 at the
            // sides. Mirror arrows turn back on them once, and enemy bullets stop unless pierce is
            // set.
            Box(Obj("wall", g, x, y, "roomwall"), i < 2 ? 18 : 1, i < 2 ? 1 : 10, false);
        }
        (r.doorup, r.doordown, r.doorleft, r.doorright) = (doors[0], doors[1], doors[2], doors[3]);
        (r.closeup, r.closedown, r.closeleft, r.closeright) = (closed[0], closed[1], closed[2], closed[3]);
        r.roomobj = Obj("roomobj", g);
        r.droppos = Obj("droppos", g, 0, -1).transform;
        r.ladderpos = Obj("ladderpos", g, 0, 2).transform;
        r.monsterspool = monsters;
        // No monsters gives no spawn points, one monster gives one, and more give three.
        r.positionofmon = new Transform[monsters.Length == 0 ? 0 : monsters.Length > 1 ? 3 : 1];
        for (int i = 0; i < r.positionofmon.Length; i++)
        {
            // A single spawn point sits at (0, 2); three sit at (-5, 2), (0, -3) and (5, 2).
            r.positionofmon[i] = Obj("spawn", g, r.positionofmon.Length == 1 ? 0 : 5 * i - 5, i == 1 ? -3 : 2).transform;
        }
        r.drops = pickups;
        r.dropchance = 30;
        return r;
    }

    /// <summary>A minimap tile, blank until the map marks it.</summary>
    static GameObject Tile(string name)
    {
        GameObject g = Obj(name, prefabs);
        SmallMap s = g.AddComponent<SmallMap>();
        s.roomimg = g.AddComponent<Image>();
        // A tile starts fully transparent. Show prints '.' for that colour, as it matches none of
        // the marked colours.
        s.roomimg.color = new Color(0, 0, 0, 0);
        s.roomimgbackground = Obj("background", g).AddComponent<Image>();
        s.roomimgbackground.color = new Color(0, 0, 0, 0);
        s.imgicon = Obj("icon", g);
        s.imgicon.SetActive(false);
        s.colorin = new Color(1, 0.2f, 0.2f);
        s.colourout = new Color(0.8f, 0.8f, 0.8f);
        s.notexploredcol = new Color(0.4f, 0.4f, 0.4f);
        s.notexploredcolback = new Color(0, 0, 0);
        return g;
    }

    /// <summary>
    /// A stick is a UI object with a RectTransform, an Image and the stick script, plus a knob
    /// child; its pscript is the player, so player must already be set when this runs.
    /// </summary>
    static T Stick<T>(string name, GameObject ui, float x) where T : LeftJoystick
    {
        var g = new GameObject(name, typeof(RectTransform), typeof(Image), typeof(T));
        g.transform.SetParent(ui.transform, false);
        var rect = (RectTransform)g.transform;
        rect.sizeDelta = new Vector2(200, 200);
        rect.position = new Vector3(x, 150, 0);
        new GameObject("knob", typeof(RectTransform), typeof(Image)).transform.SetParent(g.transform, false);
        T stick = g.GetComponent<T>();
        stick.pscript = player;
        return stick;
    }
}
