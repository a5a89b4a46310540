using UnityEngine;

public class spikeScript : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Tag and layer are set in code, so every spike gets them whatever the prefab has.
        gameObject.tag = "spike";
        gameObject.layer = 12;
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag == "Player")
        {

          
            // Deals 1 damage per entry, not per frame of contact.
            other.GetComponent<playerscript>().Hurt(1);
        

        }
    }

}
