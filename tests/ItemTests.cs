/*
 * Tests pickups, passive and active items, the shop, crates, chests and the HUD by playing the
 * game through the static Play helpers, each test starting with Begin(3) and then driving frames
 * with Wait, Take and Do. Pickup looks up a prefab in Scene.pickups by name, and Touch drops a
 * copy of it on ps, sets its cost and reports after two frames whether the copy was destroyed. The
 * tests set ps fields directly to reach exact edge cases, such as one below a cap or one coin
 * short of a price, and then assert exact values.
 */
using UnityEngine;
using Xunit;
using static Play;

public class ItemTests
{
    /// <summary>
    /// Array.Find gives null when no prefab has the name.
    /// </summary>
    static GameObject Pickup(string name) => System.Array.Find(Scene.pickups, p => p.name == name);

    /// <summary>Drops a pickup on the player; true when it was taken.</summary>
    static bool Touch(string name, int cost = 0)
    {
        GameObject pickup = Place(Pickup(name), ps.transform.position);
        pickup.GetComponent<PickUp>().cost = cost;
        Wait(2);
        // Object's == counts a destroyed object as null, so this is true once the pickup has been
        // destroyed, not only when the reference is null.
        return pickup == null;
    }

    [Fact]
    public void PickupsAreTakenUpToTheirCaps()
    {
        Begin(3);
        // Each starts one below its cap: coins 99, keys 9, health 6 and shields with health 24.
        var caps = new (string pickup, System.Action<int> set, System.Func<int> get, int start)[]
        {
            ("coin", v => ps.coins = v, () => ps.coins, 98), ("key", v => ps.keys = v, () => ps.keys, 8),
            ("heart", v => ps.health = v, () => ps.health, 5), ("shieldpickup", v => ps.shieldhp = v, () => ps.shieldhp, 17),
        };
        // For coin, starting at 98, the first touch is taken and gives 99, the second is refused,
        // so the value ends at start + 1.
        foreach (var (pickup, set, get, start) in caps)
        {
            set(start);
            Assert.True(Touch(pickup));
            Assert.False(Touch(pickup));
            Assert.Equal(start + 1, get());
        }
    }

    [Fact]
    public void PaidPickupTakesItsCostOnlyWhenSomethingIsGained()
    {
        Begin(3);
        ps.coins = 5;
        // ps.coins is 5 and the heart costs 3, but it is refused, so the coins stay at 5; after
        // ps.health is set to 4 the same touch is taken, giving 5 - 3 = 2 coins and health 6.
        Assert.False(Touch("heart", 3));
        Assert.Equal(5, ps.coins);
        ps.health = 4;
        Assert.True(Touch("heart", 3));
        Assert.Equal((2, 6), (ps.coins, ps.health));
    }

    [Fact]
    public void PassiveItemsChangeStatsAndFlags()
    {
        Begin(3);
        // reloadmax counts twice and negatively, so lowering it by 0.1 raises the sum by 0.2.
        float Stats() => ps.movspd + ps.playerdmg + ps.range - 2 * ps.reloadmax;
        float before = Stats();
        Take("redpill");
        Assert.Equal(before + 0.5f, Stats(), 3);
        before = Stats();
        Take("bluepill");
        Assert.Equal(before + 0.25f, Stats(), 3);

        (ps.movspd, ps.playerdmg, ps.range, ps.reloadmax) = (5, 1, 0.8f, 0.4f);
        Take("sword");
        Take("boots");
        Take("scope");
        Take("quiver");
        Take("feather");
        Take("hammer");
        Take("heartcontainer");
        Take("purse");
        Assert.Equal((1.5f, 6f, 1f, 0.3f, 13f, 2f), (ps.playerdmg, ps.movspd, ps.range, ps.reloadmax, ps.arrowspdmultiplier, ps.knockback));
        Assert.Equal((4, 8, 5, 1, 2), (ps.maxhealth, ps.health, ps.coins, ps.keys, ps.shieldhp));
        Assert.Equal("Supplies", ps.powertxt.text);
        // Reads the arrow under the bow's child 60 to check that pooled arrows carry the new
        // damage, knockback and range.
        arrow first = ps.bow.transform.GetChild(60).GetChild(0).GetComponent<arrow>();
        Assert.Equal((1.5f, 2f, 1f), (first.dmg, first.knockback, first.range));

        foreach (string item in new[] { "piercer", "ghostarrows", "twinbow", "wings", "bombarrows", "mirror" })
        {
            Take(item);
        }
        Assert.True(ps.pierce && ps.pierceghost && ps.doubleshot && ps.splash && ps.mirrorshot && first.pierce && first.mirror);
        Assert.Equal(10, ps.gameObject.layer);
    }

    [Fact]
    public void MapOrbitalAndArrowItems()
    {
        Begin(3);
        Take("map");
        foreach (MapManager floor in Scene.floors)
        {
            // The 121 tiles cover the 11 by 11 map row by row: i = 23 gives row 23 / 11 = 2 and
            // column 23 % 11 = 1.
            for (int i = 0; i < 121; i++)
            {
                SmallMap tile = floor.smallmapobj.transform.GetChild(i).GetChild(0).GetComponent<SmallMap>();
                // A tile must show colourout exactly where its map cell is above zero.
                Assert.Equal(floor.map[i / 11, i % 11] > 0, tile.roomimg.color == tile.colourout);
            }
        }
        Take("orbital");
        Assert.True(ps.orb[0].activeInHierarchy);
        Vector3 orb = ps.orb[0].transform.position - ps.transform.position;
        Wait(10);
        // After 10 frames the orb has moved relative to ps but must still be 1.5 units away, to
        // three decimal places.
        Assert.NotEqual(orb, ps.orb[0].transform.position - ps.transform.position);
        Assert.Equal(1.5f, (ps.orb[0].transform.position - ps.transform.position).magnitude, 3);
        Take("firearrows");
        Assert.Equal(ps.arrowchoice[1], ps.arrowprefab);
        Wait(1);
        // After firearrows and one frame, the bow must have 103 children, with child 3 named
        // "firearrow".
        Assert.Equal(103, ps.bow.transform.childCount);
        Assert.Equal("firearrow", ps.bow.transform.GetChild(3).name);
    }

    [Fact]
    public void StatItemsResetTheSplashArrowsAtHalfDamage()
    {
        Begin(3);
        Take("sword");
        // The second pool is spawned first, right after the bow's three arrow points.
        Assert.Equal(ps.playerdmg / 2, ps.bow.transform.GetChild(3).GetChild(0).GetComponent<arrow>().dmg);
    }

    [Fact]
    public void ActiveItemTakesThePowerSlotAndPowerSpendsMana()
    {
        Begin(3);
        ps.transform.position = new Vector3(-8, 0, 0);
        Take("potion");
        Assert.Equal((1, "potionicon", "3"), (ps.power, ps.powimg.sprite.name, ps.manacosttxt.text));
        Take("dashboots");
        Assert.Equal(3, ps.power);
        // Taking dashboots replaces the potion in the power slot, and one potion is then counted
        // in the scene.
        Assert.Equal(1, Count("potion"));

        Do("left 1 0");
        Wait(10);
        float x = ps.transform.position.x;
        Do("power");
        Wait(10);
        Assert.Equal(x + 1, ps.transform.position.x, 2);
        ps.mana = 2;
        Do("power");
        Wait(10);
        // Mana set to 2 drops to 1 after this use, which the mana text must show as "Mana:1/6".
        Assert.Equal(x + 5, ps.transform.position.x, 2);
        Assert.Equal("Mana:1/6", ps.manatxt.text);
        Do("lift left");

        Take("potion");
        Assert.Equal(1, ps.power);
        ps.health = 4;
        Do("power");
        // Mana is 1 here, below the potion's cost of 3, so health stays at 4; with mana 3 the use
        // gives health 5 and mana 0.
        Assert.Equal(4, ps.health);
        ps.mana = 3;
        Do("power");
        Assert.Equal((5, 0), (ps.health, ps.mana));
    }

    [Fact]
    public void ShopSellsItsItemFor13CoinsAndItsPickupFor3()
    {
        Begin(3);
        shopManager shop = Room(3).GetComponent<shopManager>();
        Enter(shop.GetComponent<RoomManager>());
        Wait(50);
        ps.health = 2;
        // Each row holds the slot, the coins set before stepping on it and whether its spawn must
        // be gone: 12 coins do not buy slot 1 but 13 do, and 2 coins do not buy slot 2 but 3 do.
        foreach (var (slot, coins, bought) in new[] { (1, 12, false), (1, 13, true), (2, 2, false), (2, 3, true) })
        {
            ps.coins = coins;
            ps.transform.position = (slot == 1 ? shop.objpos : shop.objpos2).transform.position;
            Wait(2);
            Enter(shop.GetComponent<RoomManager>());
            Assert.Equal(bought, (slot == 1 ? shop.objspawn : shop.objspawn2) == null);
        }
        // The last round sets 3 coins and buys the 3-coin slot.
        Assert.True(ps.coins <= 1);
    }

    [Fact]
    public void ArrowsBreakCratesIntoDropsAndChestsOpenWithAKeyOrWithout()
    {
        Begin(3);
        RoomManager special = Room(5);
        Enter(special, -4, 0);
        crateScript crate = special.roomobj.transform.GetChild(2).GetComponent<crateScript>();
        crate.dropchance = 101;
        Vector3 at = crate.transform.position;
        Aim(crate);
        Wait(60);
        Do("lift right");
        Wait(20);
        // The crate must be destroyed and some PickUp must lie exactly where it stood.
        Assert.True(crate == null);
        Assert.Contains(Object.FindObjectsOfType<PickUp>(), p => p.transform.position == at);

        keyBox keychest = special.roomobj.transform.GetChild(1).GetComponent<keyBox>();
        keyBox chest = special.roomobj.transform.GetChild(2).GetComponent<keyBox>();
        int drops = Object.FindObjectsOfType<PickUp>().Length;
        // ps stands 0.8 units above each chest for 50 frames: the key chest stays shut with no key
        // and opens with one, which it uses up; the plain chest opens with none and adds at least
        // two pickups.
        ps.transform.position = keychest.transform.position + new Vector3(0, 0.8f, 0);
        Wait(50);
        Assert.False(keychest.keyed);
        ps.keys = 1;
        Wait(50);
        Assert.True(keychest.keyed);
        Assert.Equal(0, ps.keys);
        ps.transform.position = chest.transform.position + new Vector3(0, 0.8f, 0);
        Wait(50);
        Assert.True(chest.keyed);
        Assert.True(Object.FindObjectsOfType<PickUp>().Length >= drops + 2);
    }

    [Fact]
    public void HudFollowsHealthShieldsCoinsKeysManaAndPower()
    {
        Begin(3);
        Assert.StartsWith("hearts: heart heart heart\ncoins x0  keys x0  Mana:0/6  power none", Show());
        ps.health = 3;
        ps.shieldhp = 3;
        ps.coins = 5;
        ps.keys = 2;
        Take("potion");
        Take("sword");
        // Health 3 shows one full heart, one half heart and one empty heart, and a shield health
        // of 3 shows one full shield and one half shield.
        Assert.StartsWith("hearts: heart halfheart emptyheart shield halfshield\ncoins x5  keys x2  Mana:0/6  power potionicon cost 3  Damage up", Show());
        Wait(145);
        // The "Damage up" text must still show 145 frames after the sword and be cleared 10 frames
        // later.
        Assert.Equal("Damage up", ps.powertxt.text);
        Wait(10);
        Assert.Equal("", ps.powertxt.text);
    }
}
