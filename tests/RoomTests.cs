/*
 * Clears rooms by entering them and killing their monsters, then checks door opening, mana
 * rewards, the ladder to floor two and the item checklist. The item checklist marks each entry of
 * Scene.items with 1 once it has been given.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RoomTests
{
    /// <summary>Enters the room and kills its monsters, spawned ones too, through their death clips.</summary>
    static void Clear(RoomManager room)
    {
        Enter(room);
        // Loops because dying monsters may leave spawned ones behind. The 25-frame wait lets death
        // clips finish before the count is read again.
        while (room.monstercount > 0)
        {
            foreach (MonsterScript monster in Monsters(room))
            {
                monster.Hurt(monster.health);
            }
            Wait(25);
        }
        Wait(1);
    }

    [Fact]
    public void ClearedRoomOpensItsDoorsToItsNeighboursAndGivesAMana()
    {
        Begin(3);
        RoomManager room = Room(1);
        // Before the room is cleared, its top door is hidden and its closed wall is shown.
        Assert.True(room.doorup.activeSelf == false && room.closeup.activeSelf);
        Clear(room);
        Assert.True(room.finished);
        Assert.Equal(1, ps.mana);
        Assert.Equal("Mana:1/6", ps.manatxt.text);
        int[,] map = room.mapscript.map;
        int y = room.ycount, x = room.xcount;
        var sides = new[] { (room.doorup, room.closeup, map[y - 1, x]), (room.doordown, room.closedown, map[y + 1, x]), (room.doorleft, room.closeleft, map[y, x - 1]), (room.doorright, room.closeright, map[y, x + 1]) };
        foreach (var (door, closed, neighbour) in sides)
        {
            // Each side opens a door only toward a non-empty neighbour cell and shows the closed
            // wall otherwise.
            Assert.Equal(neighbour > 0, door.activeSelf);
            Assert.Equal(neighbour == 0, closed.activeSelf);
        }
    }

    [Fact]
    public void ItemRoomAndBossItemsNeverRepeatInARun()
    {
        Begin(5);
        Itemchecklist checklist = Object.FindObjectOfType<Itemchecklist>();
        // At the start, item rooms have already marked two items.
        Assert.Equal(2, checklist.itemchecklist.Sum());
        Clear(Room(4, 0));
        Clear(Room(4, 1));
        Assert.Equal(4, checklist.itemchecklist.Sum());
        // Free power-ups (cost 0) are the given items; shop goods carry a price.
        var given = Object.FindObjectsOfType<PowerUp>().Where(p => p.cost == 0).Select(p => p.name).ToList();
        Assert.Equal(4, given.Count);
        Assert.Equal(4, given.Distinct().Count());
        // Each given item's entry in Scene.items is marked exactly once.
        Assert.All(given, name => Assert.Equal(1, checklist.itemchecklist[System.Array.FindIndex(Scene.items, i => i.name == name)]));
    }

    [Fact]
    public async System.Threading.Tasks.Task OnceEveryItemIsGivenBossAndItemRoomsGiveOneAgain()
    {
        Begin(5);
        // Marking every item as given makes the next boss and item-room draws find nothing new.
        System.Array.Fill(Object.FindObjectOfType<Itemchecklist>().itemchecklist, 1);
        RoomManager boss = Room(4), itemroom = Room(2);
        // Run apart, so a room that never stops rerolling fails the test instead of stalling it.
        await System.Threading.Tasks.Task.Run(() =>
        {
            Clear(boss);
            // A copy of the item room draws again, so two power-ups end up on objpos.
            Object.Instantiate(itemroom.gameObject);
            Wait(2);
        }).WaitAsync(System.TimeSpan.FromSeconds(20));
        Assert.Contains(Object.FindObjectsOfType<PowerUp>(), p => p.transform.position == boss.droppos.position);
        Vector3 objpos = itemroom.GetComponent<itemRoom>().objpos.transform.position;
        Assert.Equal(2, Object.FindObjectsOfType<PowerUp>().Count(p => p.transform.position == objpos));
    }

    [Fact]
    public void ClearedBossRoomShowsTheLadderThatTakesThePlayerToFloorTwo()
    {
        Begin(3);
        RoomManager boss = Room(4);
        Clear(boss);
        GameObject ladder = Scene.floors[0].ladder;
        Assert.True(ladder.activeSelf);
        Assert.True(ladder.transform.position == boss.ladderpos.position);
        // Clearing the boss raises the player to level 1.
        Assert.Equal(1, ps.level);
        Assert.Contains(Object.FindObjectsOfType<PowerUp>(), p => p.transform.position == boss.droppos.position);

        ps.transform.position = ladder.transform.position;
        Wait(2);
        // Child 60 is cell (5, 5), floor two's centre start room.
        Vector3 start = Scene.floors[1].mapobj.transform.GetChild(60).position;
        Assert.True(ps.transform.position == start);
        Assert.Equal(start.x, Camera.main.transform.position.x, 2);
        Assert.Contains("minimap of floor2", Show());
        Assert.Equal('@', Show().Split("\n")[8][5]);
    }
}
