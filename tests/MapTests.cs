/*
 * Builds floor maps from fixed random seeds and checks their layout rules, then starts a run and
 * checks that each floor's room objects and minimap tiles agree with its grid. The grid is 11 by
 * 11 and indexed as map[y, x]: 0 is empty, 1 a normal room, and 2 to 5 the special kinds.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MapTests
{
    [Fact]
    public void NewMapJoinsEveryRoomAndGivesEachSpecialRoomOneEntrance()
    {
        MapManager map = new GameObject("map").AddComponent<MapManager>();
        // Twenty fixed seeds make every generated layout repeatable.
        for (int seed = 0; seed < 20; seed++)
        {
            Random.InitState(seed);
            map.newMap();
            // The centre cell (5, 5) is always a normal room.
            Assert.Equal(1, map.map[5, 5]);
            int normal = 0;
            for (int y = 0; y < 11; y++)
            {
                for (int x = 0; x < 11; x++)
                {
                    int cell = map.map[y, x];
                    if (cell == 0)
                    {
                        continue;
                    }
                    // Filled cells stay off the outer ring, so the four neighbour reads below
                    // never leave the array.
                    Assert.InRange(y, 1, 9);
                    Assert.InRange(x, 1, 9);
                    int touching = (map.map[y - 1, x] == 1 ? 1 : 0) + (map.map[y + 1, x] == 1 ? 1 : 0) + (map.map[y, x - 1] == 1 ? 1 : 0) + (map.map[y, x + 1] == 1 ? 1 : 0);
                    if (cell == 1)
                    {
                        normal++;
                        Assert.True(touching > 0);
                    }
                    else
                    {
                        // A special room has exactly one normal neighbour, so it has a single way
                        // in.
                        Assert.Equal(1, touching);
                    }
                }
            }
            // Normal cells number two more than numrooms.
            Assert.Equal(map.numrooms + 2, normal);
            for (int kind = 2; kind <= 5; kind++)
            {
                // Each special digit 2 to 5 shows up in exactly one row of the debug dump.
                Assert.Single(map.debug.Split('\n'), row => row.Contains(kind.ToString()));
            }
        }
    }

    [Fact]
    public void NewRunLaysOutBothFloorsWithTheirRoomsAndMinimapTiles()
    {
        Begin(3);
        Assert.NotEqual(Scene.floors[0].debug, Scene.floors[1].debug);
        // Indexed by cell kind; kind 5 uses the plain room tile.
        string[] tiles = { null, "smallroom", "smallitem", "smallshop", "smallboss", "smallroom" };
        foreach (MapManager floor in Scene.floors)
        {
            for (int i = 0; i < 121; i++)
            {
                // Child i is cell (i / 11, i % 11); for example, child 60 is the centre (5, 5).
                int kind = floor.map[i / 11, i % 11];
                Transform cell = floor.mapobj.transform.GetChild(i);
                GameObject tile = floor.smallmapobj.transform.GetChild(i).GetChild(0).gameObject;
                Assert.Equal(kind == 0, cell.GetChild(0).name == "empty");
                Assert.Equal(kind > 0, tile.activeSelf);
                if (kind > 0)
                {
                    RoomManager room = cell.GetChild(0).GetComponent<RoomManager>();
                    Assert.Equal((i / 11, i % 11), (room.ycount, room.xcount));
                    Assert.True(room.transform.position == cell.position);
                    Assert.Equal(kind == 4, room.boss);
                    Assert.Equal(tiles[kind], tile.name);
                }
            }
        }
    }
}
