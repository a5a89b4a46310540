/*
 * Builds a random floor on an 11 by 11 grid of cell codes and mirrors it into two scene
 * hierarchies: full rooms under mapobj and minimap tiles under smallmapobj. Start runs newMap to
 * fill map, then MapObj and SmallMapObj walk their parent's children in row-major order, so child
 * i is cell (i / 11, i % 11). For each occupied cell they swap the placeholder child for a prefab
 * picked by the cell's code, and give it its grid coordinates and a reference back to this
 * component. SmallMapInRoom and Mappeditemobtained later update those minimap tiles, so they
 * expect SmallMapObj to have run first.
 */
using System;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public string debug;
    /// <summary>
    /// Parent with one child per cell in row-major order (at most 121, since map is indexed by i /
    /// 11); each child starts with a placeholder as child 0 that marks where a room goes.
    /// </summary>
    public GameObject mapobj;
    /// <summary>
    /// Laid out like mapobj, one child per cell with a placeholder as child 0, but holding minimap
    /// tiles.
    /// </summary>
    public GameObject smallmapobj;
    public GameObject startroom;
    public GameObject smallmap;
    public GameObject smallboss;
    public GameObject smallitem;
    public GameObject smallshop;
    public GameObject ladder;
    public GameObject[] roomprefabs;
    public GameObject[] itemroomsprefabs;
    public GameObject[] shopprefabs;
    public GameObject[] bossroomprefabs;
    public GameObject[] specialroomprefabs;
    /// <summary>
    /// Cell codes: 0 is empty, 1 a plain room, and 2 to 5 the four dead-end rooms newMap places in
    /// that order, which MapObj turns into item, shop, boss and special prefabs.
    /// </summary>
    public int[,] map = new int[11, 11];
    /// <summary>
    /// With the default 6, a floor holds 8 plain rooms (start included) and 4 dead-end rooms, 12
    /// occupied cells in all.
    /// </summary>
    public int numrooms = 6;
    public Transform playertransform;
    [SerializeField]
    private Vector3[] smallmappos;
    public Color doorcolor;
    public Color floorcolor;
    public Color exteriorcolor;
    public Color exterior2color;
    // Start is called before the first frame update
    void Start()
    {
        // Allocated before SmallMapObj writes into it; newMap must also run before both builders,
        // since they only read map.
        smallmappos = new Vector3[121];

        newMap();
        MapObj();
        SmallMapObj();
    }
    public void MapObj()
    {
        for (int i = 0; i < mapobj.transform.childCount; i++)
        {
            // Every placeholder is hidden first, so cells left empty stay invisible.
            mapobj.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            int y = 0;
            y = i / 11;
            int x = 0;
            // x is i % 11: child 60 gives y = 5 and x = 5, the start cell.
            x = i - y * 11;
            if (map[y, x] >= 1)
            {
                mapobj.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                if (map[y, x] == 1)
                {
                    GameObject newroom;
                    // The centre cell always gets the start room, since newMap sets it to 1 before
                    // placing anything else.
                    if (y == 5 && x == 5)
                    {
                        newroom = Instantiate(startroom);
                    }
                    else
                    {
                        // Integer Random.Range excludes its upper bound, so any index from 0 to
                        // Length - 1 can be drawn; the same holds for the other prefab arrays.
                        newroom = Instantiate(roomprefabs[UnityEngine.Random.Range(0, roomprefabs.Length)]);
                    }
                    newroom.GetComponent<RoomManager>().ycount = y;
                    newroom.GetComponent<RoomManager>().xcount = x;
                    newroom.GetComponent<RoomManager>().mapscript = GetComponent<MapManager>();
                    // SetParent adds the room as the cell's last child, so GetChild(0) on the next
                    // line still reads the placeholder's position.
                    newroom.transform.SetParent(mapobj.transform.GetChild(i));
                    newroom.transform.position = mapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
                    newroom.SetActive(true);
                    // Unity destroys the object at the end of the frame; after that the new room
                    // is the cell's child 0.
                    Destroy(mapobj.transform.GetChild(i).GetChild(0).gameObject);
                }
                else if (map[y, x] == 2)
                {
                    GameObject newroom;
                    // Codes 2 to 5 repeat the steps of the plain-room branch, each drawing from
                    // its own prefab array.
                    newroom = Instantiate(itemroomsprefabs[UnityEngine.Random.Range(0, itemroomsprefabs.Length)]);
                    newroom.GetComponent<RoomManager>().ycount = y;
                    newroom.GetComponent<RoomManager>().xcount = x;
                    newroom.GetComponent<RoomManager>().mapscript = GetComponent<MapManager>();
                    newroom.transform.SetParent(mapobj.transform.GetChild(i));
                    newroom.transform.position = mapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
                    newroom.SetActive(true);
                    Destroy(mapobj.transform.GetChild(i).GetChild(0).gameObject);
                }
                else if (map[y, x] == 3)
                {
                    GameObject newroom;
                    newroom = Instantiate(shopprefabs[UnityEngine.Random.Range(0, shopprefabs.Length)]);
                    newroom.GetComponent<RoomManager>().ycount = y;
                    newroom.GetComponent<RoomManager>().xcount = x;
                    newroom.GetComponent<RoomManager>().mapscript = GetComponent<MapManager>();
                    newroom.transform.SetParent(mapobj.transform.GetChild(i));
                    newroom.transform.position = mapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
                    newroom.SetActive(true);
                    Destroy(mapobj.transform.GetChild(i).GetChild(0).gameObject);
                }
                else if (map[y, x] == 4)
                {
                    GameObject newroom;
                    newroom = Instantiate(bossroomprefabs[UnityEngine.Random.Range(0, bossroomprefabs.Length)]);
                    newroom.GetComponent<RoomManager>().ycount = y;
                    newroom.GetComponent<RoomManager>().xcount = x;
                    newroom.GetComponent<RoomManager>().mapscript = GetComponent<MapManager>();
                    newroom.transform.SetParent(mapobj.transform.GetChild(i));
                    newroom.transform.position = mapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
                    newroom.SetActive(true);
                    Destroy(mapobj.transform.GetChild(i).GetChild(0).gameObject);
                }
                else if (map[y, x] == 5)
                {
                    GameObject newroom;
                    newroom = Instantiate(specialroomprefabs[UnityEngine.Random.Range(0, specialroomprefabs.Length)]);
                    newroom.GetComponent<RoomManager>().ycount = y;
                    newroom.GetComponent<RoomManager>().xcount = x;
                    newroom.GetComponent<RoomManager>().mapscript = GetComponent<MapManager>();
                    newroom.transform.SetParent(mapobj.transform.GetChild(i));
                    newroom.transform.position = mapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
                    newroom.SetActive(true);
                    Destroy(mapobj.transform.GetChild(i).GetChild(0).gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Marks the cell at (y, x) as current on the minimap, calls NotExplored on its four side
    /// neighbours and moves the whole minimap.
    /// </summary>
    public void SmallMapInRoom(int y, int x)
    {
        int loc = 0;
        // Row-major index of the cell, matching the child order.
        loc = y * 11 + x;
        int pos = 0;
        // The cell mirrored through the centre, which is 120 - loc: (4, 6) gives loc 50 and pos
        // 70, while the centre (5, 5) maps to itself.
        pos = (10 - y) * 11 + (10 - x);
        // Reads child 0, so it relies on SmallMapObj's placeholders having been destroyed in an
        // earlier frame and replaced by tiles.
        smallmapobj.transform.GetChild(loc).GetChild(0).gameObject.GetComponent<SmallMap>().InRoom();
        // Side neighbours are loc ± 1 in the same row and loc ± 11 in the rows above and below;
        // every room lies in rows and columns 1 to 9, so all four stay inside the 121 children.
        smallmapobj.transform.GetChild(loc + 1).GetChild(0).gameObject.GetComponent<SmallMap>().NotExplored();
        smallmapobj.transform.GetChild(loc - 1).GetChild(0).gameObject.GetComponent<SmallMap>().NotExplored();
        smallmapobj.transform.GetChild(loc - 11).GetChild(0).gameObject.GetComponent<SmallMap>().NotExplored();
        smallmapobj.transform.GetChild(loc + 11).GetChild(0).gameObject.GetComponent<SmallMap>().NotExplored();
        // smallmappos holds positions recorded when SmallMapObj ran, so this uses the starting
        // layout rather than where the minimap is now.
        smallmapobj.gameObject.transform.position = smallmappos[pos];
    }
    /// <summary>
    /// Calls Mapped on the minimap tile of every occupied cell; empty cells are skipped.
    /// </summary>
    public void Mappeditemobtained()
    {
        for (int i = 0; i < smallmapobj.transform.childCount; i++)
        {
            int y = 0;
            y = i / 11;
            int x = 0;
            x = i - y * 11;
            if (map[y, x] >= 1)
            {
                smallmapobj.transform.GetChild(i).GetChild(0).gameObject.GetComponent<SmallMap>().Mapped();
            }
        }
    }
    /// <summary>
    /// Same walk as MapObj over smallmapobj, with one tile prefab per code: codes 1 and 5 share
    /// smallmap, 2 uses smallitem, 3 smallshop and 4 smallboss.
    /// </summary>
    public void SmallMapObj()
    {
        for (int i = 0; i < smallmapobj.transform.childCount; i++)
        {
            smallmapobj.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            int y = 0;
            y = i / 11;
            int x = 0;
            x = i - y * 11;
            if (map[y, x] >= 1)
            {
                smallmapobj.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                if (map[y, x] == 1)
                {
                    GameObject newroom;
                    // Both branches instantiate smallmap, so the start cell gets the same tile as
                    // any plain room.
                    if (y == 5 && x == 5)
                    {
                        newroom = Instantiate(smallmap);
                    }
                    else
                    {
                        newroom = Instantiate(smallmap);
                    }
                    newroom.GetComponent<SmallMap>().ycount = y;
                    newroom.GetComponent<SmallMap>().xcount = x;
                    newroom.GetComponent<SmallMap>().mapscript = GetComponent<MapManager>();
                    newroom.transform.SetParent(smallmapobj.transform.GetChild(i));
                    newroom.transform.position = smallmapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
                    newroom.SetActive(true);
                    Destroy(smallmapobj.transform.GetChild(i).GetChild(0).gameObject);
                }
                else if (map[y, x] == 2)
                {
                    GameObject newroom;
                    newroom = Instantiate(smallitem);
                    newroom.GetComponent<SmallMap>().ycount = y;
                    newroom.GetComponent<SmallMap>().xcount = x;
                    newroom.GetComponent<SmallMap>().mapscript = GetComponent<MapManager>();
                    newroom.transform.SetParent(smallmapobj.transform.GetChild(i));
                    newroom.transform.position = smallmapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
                    newroom.SetActive(true);
                    Destroy(smallmapobj.transform.GetChild(i).GetChild(0).gameObject);
                }
                else if (map[y, x] == 3)
                {
                    GameObject newroom;
                    newroom = Instantiate(smallshop);
                    newroom.GetComponent<SmallMap>().ycount = y;
                    newroom.GetComponent<SmallMap>().xcount = x;
                    newroom.GetComponent<SmallMap>().mapscript = GetComponent<MapManager>();
                    newroom.transform.SetParent(smallmapobj.transform.GetChild(i));
                    newroom.transform.position = smallmapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
                    newroom.SetActive(true);
                    Destroy(smallmapobj.transform.GetChild(i).GetChild(0).gameObject);
                }
                else if (map[y, x] == 4)
                {
                    GameObject newroom;
                    newroom = Instantiate(smallboss);
                    newroom.GetComponent<SmallMap>().ycount = y;
                    newroom.GetComponent<SmallMap>().xcount = x;
                    newroom.GetComponent<SmallMap>().mapscript = GetComponent<MapManager>();
                    newroom.transform.SetParent(smallmapobj.transform.GetChild(i));
                    newroom.transform.position = smallmapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
                    newroom.SetActive(true);
                    Destroy(smallmapobj.transform.GetChild(i).GetChild(0).gameObject);
                }
                else if (map[y, x] == 5)
                {
                    GameObject newroom;
                    newroom = Instantiate(smallmap);
                    newroom.GetComponent<SmallMap>().ycount = y;
                    newroom.GetComponent<SmallMap>().xcount = x;
                    newroom.GetComponent<SmallMap>().mapscript = GetComponent<MapManager>();
                    newroom.transform.SetParent(smallmapobj.transform.GetChild(i));
                    newroom.transform.position = smallmapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
                    newroom.SetActive(true);
                    Destroy(smallmapobj.transform.GetChild(i).GetChild(0).gameObject);
                }
            }
            // Runs for every cell, empty or not; Destroy is deferred, so child 0 is still the
            // placeholder here, and any new tile sits at the same position.
            smallmappos[i] = smallmapobj.transform.GetChild(i).GetChild(0).gameObject.transform.position;
        }
    }
    public void newMap()
    {
        // Clears the whole grid so a repeated call starts from scratch.
        for (int i = 0; i < 11; i++)
        {
            for (int j = 0; j < 11; j++)
            {
                map[i, j] = 0;
            }
        }
        map[5, 5] = 1;
        // The loop only advances when a room is placed; it adds numrooms + 1 rooms besides the
        // start room.
        for (int i = 0; i < numrooms + 1;)
        {
            // Range(1, 10) yields 1 to 9, leaving an empty border so y ± 1 and x ± 1 never leave
            // the 0 to 10 array.
            int y = UnityEngine.Random.Range(1, 10);
            int x = UnityEngine.Random.Range(1, 10);
            if(map[y, x] == 0) //check nothing is already there
            {
                // A room can only grow from a plain room (code 1) sharing a side.
                if(map[y - 1, x] == 1 || map[y + 1, x] == 1 || map[y, x + 1] == 1 || map[y, x - 1] == 1) //check if any rooms are put next to eachother using plus
                {
                    int num = 0;
                    if (map[y + 1, x] == 1)
                    {
                        num += 1;
                    }
                    if (map[y - 1, x] == 1)
                    {
                        num += 1;
                    }
                    if (map[y, x + 1] == 1)
                    {
                        num += 1;
                    }
                    if (map[y, x - 1] == 1)
                    {
                        num += 1;
                    }
                    // Accepted with chance 1 / num: a cell touching one room always gets it, two
                    // rooms half the time, three a third of the time, which thins out clusters and
                    // favours branches.
                    if (UnityEngine.Random.Range(0f, 1f) < 1f / num)
                    {
                        map[y, x] = 1;
                        i += 1;
                    }
                }
            }
        }
        // Places four dead-end rooms; i both counts them and sets the code, so they get 2, 3, 4
        // and 5 in that order.
        for (int i = 0; i < 4;)
        {
            int y = UnityEngine.Random.Range(1, 10);
            int x = UnityEngine.Random.Range(1, 10);            
            if (map[y, x] == 0) //check nothing is already there
            {
                if (map[y - 1, x] == 1 || map[y + 1, x] == 1 || map[y, x + 1] == 1 || map[y, x - 1] == 1) //check if any rooms are put next to eachother using plus
                {
                    int num = 0;
                    if (map[y + 1, x] == 1)
                    {
                        num += 1;
                    }
                    if (map[y - 1, x] == 1)
                    {
                        num += 1;
                    }
                    if (map[y, x + 1] == 1)
                    {
                        num += 1;
                    }
                    if (map[y, x - 1] == 1)
                    {
                        num += 1;
                    }
                    
                    // Only empty cells touching exactly one plain room qualify; dead-end rooms
                    // already placed don't count, since only code 1 is checked.
                    if (num == 1) //if it is a dead end
                    {
                        map[y, x] = 2 + i;
                        i++;
                    }
                }
            }
        }
        // Text dump of the grid, one row per line with codes run together: a row with a single
        // room at column 5 reads 00000100000.
        debug = string.Empty;
        for (int i = 0; i < 11; i++)
        {
            for (int j = 0; j < 11; j++)
            {
                debug = debug + map[i, j];
            }
            debug += "\n";
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
