using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

// The stand-in's scene is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start's scene and input for the tests.</summary>
static class Play
{
    public static playerscript ps => Scene.player;

    public static void Begin(int seed = 1) => Game.Begin(seed);

    public static void Do(string line) => Assert.Equal("", Game.Command(line));

    public static void Wait(int frames) => Do("wait " + frames);

    public static string Show() => Game.Command("show");

    /// <summary>The rooms of one kind (1 normal, 2 item, 3 shop, 4 boss, 5 special) on a floor.</summary>
    public static List<RoomManager> Rooms(int kind, int floor = 0)
    {
        var rooms = new List<RoomManager>();
        MapManager map = Scene.floors[floor];
        for (int i = 0; i < 121; i++)
        {
            if (map.map[i / 11, i % 11] == kind && i != 60)
            {
                rooms.Add(map.mapobj.transform.GetChild(i).GetChild(0).GetComponent<RoomManager>());
            }
        }
        return rooms;
    }

    public static RoomManager Room(int kind, int floor = 0) => Rooms(kind, floor)[0];

    /// <summary>Sets the player down at an offset from a room's centre, as a walk in would.</summary>
    public static void Enter(RoomManager room, float x = 0, float y = -3.5f)
    {
        ps.transform.position = room.transform.position + new Vector3(x, y, 0);
        Wait(2);
    }

    public static void Stick(string side, Vector3 direction)
    {
        Vector3 d = direction.normalized;
        Do(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", side, d.x, d.y));
    }

    public static void Aim(Component target) => Stick("right", target.transform.position - ps.transform.position);

    /// <summary>Puts a prefab in the scene at a point, as a drop or a room would.</summary>
    public static GameObject Place(GameObject prefab, Vector3 at)
    {
        GameObject g = Object.Instantiate(prefab);
        g.transform.position = at;
        return g;
    }

    public static GameObject Item(string name) => System.Array.Find(Scene.items, i => i.name == name);

    /// <summary>Drops an item beside the player and, once it can be taken, steps onto it.</summary>
    public static void Take(string item)
    {
        Place(Item(item), ps.transform.position + new Vector3(3, 0, 0));
        Wait(55);
        ps.transform.position += new Vector3(3, 0, 0);
        Wait(1);
    }

    public static MonsterScript[] Monsters(RoomManager room) => System.Array.FindAll(Object.FindObjectsOfType<MonsterScript>(), m => m.roomscript == room);

    public static int Count(string name) => System.Array.FindAll(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == name).Length;
}
