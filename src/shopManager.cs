/*
 * Stocks a shop with one random item priced 13 and one random pickup priced 3, each placed at its
 * marker object. Every frame, either one that has moved is snapped back to its marker.
 */
using UnityEngine;

public class shopManager : MonoBehaviour
{
    public GameObject[] itemprefabs;
    public GameObject[] dropsprefab;
    public GameObject[] costdisplay;
    public GameObject objspawn;
    public GameObject objpos;
    public GameObject objspawn2;
    public GameObject objpos2;
    public Sprite[] numbers;

    // Start is called before the first frame update
    void Start()
    {
       objspawn = Instantiate(itemprefabs[Random.Range(0, itemprefabs.Length)]);
        objspawn.transform.position = objpos.transform.position;
        // Prefabs in itemprefabs need a PowerUp component and those in dropsprefab a PickUp, or
        // these lines throw.
        objspawn.GetComponent<PowerUp>().cost = 13;
       
        objspawn2 = Instantiate(dropsprefab[Random.Range(0, dropsprefab.Length)]);
        objspawn2.transform.position = objpos2.transform.position;
        objspawn2.GetComponent<PickUp>().cost = 3;


    }


    // Update is called once per frame
    void Update()
    {
        // Unity's null check is also true for destroyed objects, so a destroyed item stops being
        // repositioned.
        if(objspawn != null)
        {
        if (objspawn.transform.position != objpos.transform.position)
        {
            objspawn.transform.position = objpos.transform.position;
        }
        }

        if (objspawn2 != null)
        {
            if (objspawn2.transform.position != objpos2.transform.position)
            {
                objspawn2.transform.position = objpos2.transform.position;
            }
        }

    }


}
