/*
 * Draws the player's health and shield as a row of heart images, redrawing only when the values
 * read from ps change. Health and shield count in halves, two per slot, while maxhealth is the
 * number of heart slots; shield fills the slots beyond those.
 */
using UnityEngine;
using UnityEngine.UI;

public class healthdisplay : MonoBehaviour
{
    public GameObject[] heart;
    public Sprite whiteheartsprite;
    public Sprite blackheartsprite;
    public Sprite halfheartsprite;
    public Sprite shieldfullsprite;
    public Sprite shieldhalfsprite;
    public playerscript ps;
    /// <summary>
    /// Last values drawn; Update compares them with ps to skip redraws.
    /// </summary>
    public int health;
    public int maxhealth;
    public int shield;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (ps.health != health || ps.maxhealth != maxhealth || ps.shieldhp != shield)
        {
            health = ps.health;
            maxhealth = ps.maxhealth;
            shield = ps.shieldhp;
            int h = health;
            int s = shield;
            for (int i = 0; i < heart.Length; i++)
            {
                if (i < maxhealth)
                {
                    // Two points per slot: health 5 with maxhealth 4 gives blackheartsprite in
                    // slots 0 and 1, halfheartsprite in slot 2 and whiteheartsprite in slot 3.
                    if (h == 1)
                    {
                        heart[i].GetComponent<Image>().sprite = halfheartsprite;
                    }
                    if (h > 1)
                    {
                        heart[i].GetComponent<Image>().sprite = blackheartsprite;
                    }
                    if (h < 1)
                    {
                        heart[i].GetComponent<Image>().sprite = whiteheartsprite;
                    }
                    heart[i].SetActive(true);
                    h -= 2;
                }
                else
                {
                    // Slots past maxhealth are hidden here, which clears old shield icons and
                    // frees them for the pass below.
                    heart[i].SetActive(false);
                }
            }
            for (int i = 0; i < heart.Length; i++)
            {
                // Only slots hidden above take shield, two points each: shield 3 after 4 heart
                // slots shows a full shield in slot 4, a half in slot 5, and leaves the rest
                // hidden.
                if (!heart[i].activeSelf)
                {
                    if (s == 1)
                    {
                        heart[i].GetComponent<Image>().sprite = shieldhalfsprite;
                        heart[i].SetActive(true);
                    } 
                    if (s > 1)
                    {
                        heart[i].GetComponent<Image>().sprite = shieldfullsprite;
                        heart[i].SetActive(true);
                    }
                    s -= 2;
                }
            }
        }
    }
}
