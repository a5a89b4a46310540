/*
 * Runs one dungeon room: Start spawns a random monster at each spawn point inside the hidden room
 * object, closes every door and tints the sprites from the map's colours. Entering the trigger
 * shows the room, updates the small map, moves the camera target and picks the music. Once the
 * player has entered and monstercount is zero, Update rewards mana and may drop an item. It also
 * opens doors toward occupied map cells and, in a boss room, places the ladder and drops an item
 * not yet given.
 */
using UnityEngine;

public class RoomManager : MonoBehaviour
{
    public GameObject doorright, doorleft, doorup, doordown;
    public GameObject closeright, closeleft, closeup, closedown;
    public GameObject roomobj;
    public GameObject ladder;
    public bool finished;
    public bool entered;
    public int monstercount;
    public MapManager mapscript;
    public int ycount, xcount;
    public GameObject[] monsterspool;
    public Transform[] positionofmon;
    public Transform playertransform;
    public Transform droppos;
    public Transform ladderpos;
    RoomManager roomscript;
    public bool boss;
    public GameObject[] drops;
    public int dropchance;
    public SpriteRenderer floorsprite;
    public SpriteRenderer exteriorsprite, exterior2sprite;

    playerscript ps;

    void Start()
    {
        // This is the same component as this instance; it is handed to each spawned monster.
        roomscript = GetComponent<RoomManager>();
        // Hidden first so that monsters parented to it in SpawnMobs stay inactive until the player
        // enters.
        roomobj.SetActive(false);
        if (boss == true)
        {
            ladder = mapscript.ladder;

        }
        playertransform = mapscript.playertransform;
         // Each spawn point holds one monster, so the count starts at the number of points;
         // nothing in this class lowers it, and Update waits for zero.
         monstercount = positionofmon.Length;
         SpawnMobs();
       DoorClosed();
     
        
        ps = playertransform.gameObject.GetComponent<playerscript>();

        ChangeColour();

    }
    public void ChangeColour()
    {
        doordown.GetComponent<SpriteRenderer>().color = mapscript.doorcolor;
        doorleft.GetComponent<SpriteRenderer>().color = mapscript.doorcolor;
        doorright.GetComponent<SpriteRenderer>().color = mapscript.doorcolor;
        doorup.GetComponent<SpriteRenderer>().color = mapscript.doorcolor;

        floorsprite.color = mapscript.floorcolor;
        exteriorsprite.color = mapscript.exteriorcolor;
        exterior2sprite.color = mapscript.exterior2color;

    }
    public void SpawnMobs()
    {
        for (int i = 0; i < positionofmon.Length; i++)
        {
            // Prefabs are drawn uniformly with repeats allowed; the int overload of Random.Range
            // excludes the upper bound.
            GameObject monster = Instantiate(monsterspool[Random.Range(0, monsterspool.Length)]);
            monster.transform.position = positionofmon[i].position;

            // These two tags carry MonsterScript on the root; any other prefab must carry it on
            // its first child.
            if (monster.tag == "monster" || monster.tag == "monsterwithnoknockback")
            {

                monster.GetComponent<MonsterScript>().roomscript = roomscript;
                monster.GetComponent<MonsterScript>().playercoord = playertransform;

            }
            else
            {
                monster.transform.GetChild(0).GetComponent<MonsterScript>().roomscript = roomscript;
                monster.transform.GetChild(0).GetComponent<MonsterScript>().playercoord = playertransform;

            }


            monster.transform.SetParent(roomobj.transform);
        }

    }
    void Update()
    {
        if (monstercount <= 0)
        {
            if (!finished)
            {
                if (entered)
                {
                    // Latches so the rewards below run once; a room with no spawn points finishes
                    // on the first Update after the player enters.
                    finished = true;


                    // Mana is given only for rooms that had monsters, and never above maxmana.
                    if (positionofmon.Length > 0)
                    {
                        if (ps.maxmana > ps.mana)
                        {
                            ps.mana += 1;
                            ps.ManaDisplay();
                        }

                    }
                    // Range(1, 101) yields 1..100, so a dropchance of 30 drops on 1..29, a 29
                    // percent chance; boss rooms use the item roll below instead.
                    if (Random.Range(1, 101) < dropchance && !boss)
                    {
                        Debug.Log("droped");

                        GameObject drop = Instantiate(drops[Random.Range(0, drops.Length)]);
                        drop.transform.position = droppos.position;

                    }
                    // A neighbouring map cell above 0 gets an open door; ycount and xcount must be
                    // at least 1 and below each dimension's last index, or these lookups fall
                    // outside the array.
                    if (mapscript.map[ycount - 1, xcount] > 0)
                    {
                        doorup.SetActive(true);
                        closeup.SetActive(false);
                    }

                    if (mapscript.map[ycount + 1, xcount] > 0)
                    {
                        doordown.SetActive(true);
                        closedown.SetActive(false);
                    }

                    if (mapscript.map[ycount, xcount + 1] > 0)
                    {
                        doorright.SetActive(true);
                        closeright.SetActive(false);
                    }

                    if (mapscript.map[ycount, xcount - 1] > 0)
                    {
                        doorleft.SetActive(true);
                        closeleft.SetActive(false);
                    }

                    if (boss)
                    {
                        ladder.transform.position = ladderpos.position;
                        ladder.SetActive(true);
                        ladder.GetComponent<ladderScript>().LadderCount();

                        Itemchecklist checklist = FindObjectOfType<Itemchecklist>().GetComponent<Itemchecklist>();

                        int droppedItemNumber = Random.Range(0, drops.Length);
                        // Rerolls until it finds an index not flagged 1, so each item drops from a
                        // boss at most once while one is left; once all are flagged the first draw
                        // stands. itemchecklist must be at least drops.Length long.
                        for (int i = 0; i < 1; i++)
                        {
                            if (checklist.itemchecklist[droppedItemNumber] == 1 && System.Array.IndexOf(checklist.itemchecklist, 0, 0, drops.Length) >= 0)
                            {
                                droppedItemNumber = Random.Range(0, drops.Length);

                                i -= 1;
                            }


                        }



                        // Marking the pick makes later boss rooms reroll away from it.
                        checklist.itemchecklist[droppedItemNumber] = 1;


                        GameObject drop = Instantiate(drops[droppedItemNumber]);
                        drop.transform.position = droppos.position;

                    }

                }
            }
        }
    }


    /// <summary>
    /// Shows every closed door and hides every open one; Update reopens only those facing occupied
    /// cells.
    /// </summary>
    public void DoorClosed()
    {

            doorleft.SetActive(false);
            doorup.SetActive(false);
            doorright.SetActive(false);
            doordown.SetActive(false);

            closedown.SetActive(true);
            closeleft.SetActive(true);
            closeright.SetActive(true);
            closeup.SetActive(true);
       

    }
    private void OnTriggerStay2D(Collider2D other)
    {

    }
    private void OnTriggerEnter2D(Collider2D other)
    {

        // Runs on every entry by the player, not just the first; entered stays true and roomobj
        // stays active afterward.
        if (other.gameObject.tag == "Player")
        {
            mapscript.SmallMapInRoom(ycount, xcount);
            other.GetComponent<playerscript>().camnewpos = transform.position;
            entered = true;
            roomobj.SetActive(true);
            if (boss == true)
            {
                // The music manager is expected on the main camera's first child; boss rooms start
                // boss music and others clear its boss flag.
                Camera.main.gameObject.transform.GetChild(0).gameObject.GetComponent<musicManager>().BossMusic();

            }
            else
                Camera.main.gameObject.transform.GetChild(0).gameObject.GetComponent<musicManager>().boss = false;


        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {

    }

}
