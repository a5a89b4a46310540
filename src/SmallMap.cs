/*
 * Colours one minimap tile: InRoom marks the player's current room, OutRoom a visited one, Mapped
 * reveals a room without overriding the current one, and NotExplored shows unvisited rooms in the
 * unexplored colours. InRoom and Mapped set explored, after which NotExplored falls back to
 * OutRoom.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallMap : MonoBehaviour
{
    public GameObject closeright, closeleft, closeup, closedown, imgicon;
    public int ycount, xcount;
    public MapManager mapscript;
    public Image roomimg;
    public Image roomimgbackground;
    public Color colorin, colourout, notexploredcol, notexploredcolback;
    bool explored;
    void Start()
    {

    }

    void Update()
    {

    }
    public void InRoom()
    {
        roomimg.color = colorin;
      roomimgbackground.color = Color.white;
        explored = true;
    }
    public void OutRoom()
    {
        roomimg.color = colourout;
        roomimgbackground.color = Color.white;
    }
    public void Mapped()
    {

        // colorin marks the current room, which keeps its highlight.
        if (roomimg.color != colorin)
        {
            imgicon.SetActive(true);
            roomimg.color = colourout;
             roomimgbackground.color = Color.white;
            explored = true;
        }

    }
    public void NotExplored()
    {
        if(explored ==false)
        { imgicon.SetActive(true);
        roomimg.color = notexploredcol;
        roomimgbackground.color = notexploredcolback;
        }
        else 
            {
                OutRoom();
            }
    }
}
