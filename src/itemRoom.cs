using UnityEngine;

public class itemRoom : MonoBehaviour
{
    public GameObject objpos;
    public GameObject objspawn;
    public GameObject[] items;
    public Itemchecklist checklist;
    public bool notpartofChecklist;
    // Start is called before the first frame update
    void Start()
    {
        // Rooms in the checklist never repeat an item already marked as 1 while an unmarked one
        // is left; the loop below rerolls until it finds one. Once every item is marked, the
        // first draw stands.
        if(notpartofChecklist == false)
        {
            checklist = FindObjectOfType<Itemchecklist>().GetComponent<Itemchecklist>();
            int rand = Random.Range(0, items.Length);
            for (int i = 0; i < 1; i++)
            {
                if (checklist.itemchecklist[rand] == 1 && System.Array.IndexOf(checklist.itemchecklist, 0, 0, items.Length) >= 0)
                {
                    rand = Random.Range(0, items.Length);

                    // Decrementing i undoes the loop's increment, so the draw repeats until the
                    // check passes.
                    i--;
                }
            }
            checklist.itemchecklist[rand] = 1;

            objspawn = Instantiate(items[rand]);
        }
        else
        {
            int rand = Random.Range(0, items.Length);

            objspawn = Instantiate(items[rand]);
        }
        objspawn.transform.position = objpos.transform.position;
        // The item is parented to the room's parent, not to this object, and Update keeps pinning
        // it to objpos.
        objspawn.transform.SetParent(transform.parent);
    }

    // Update is called once per frame
    void Update()
    {
        if (objspawn != null)
        {
            if (objspawn.transform.position != objpos.transform.position)
            {
                objspawn.transform.position = objpos.transform.position;
            }
        }
    }
}
