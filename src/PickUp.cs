using UnityEngine;
public class PickUp : MonoBehaviour
{
    public int healthgain;
    public int coingain;
    public int keygain;
    public int shieldgain;
    public bool gained;
    public int cost;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The cost is paid only when something is gained.
        if (other.gameObject.tag == "Player" && other.GetComponent<playerscript>().coins >= cost)
        {
            
            for (int i = 0; i < keygain; i++)
            {
                // Each unit is added only while below the cap, so surplus is lost and the pickup
                // is still consumed if at least one unit landed.
                if (keygain > 0 && other.GetComponent<playerscript>().keys < other.GetComponent<playerscript>().maxkeys)
                {                    
                    other.GetComponent<playerscript>().keys++;
                    gained = true;
                }
            }
            for (int i = 0; i < coingain; i++)
            {
                if (coingain > 0 && other.GetComponent<playerscript>().coins < other.GetComponent<playerscript>().maxcoins)
                {
                    other.GetComponent<playerscript>().coins ++;
                    gained = true;
                }
            }
            for (int i = 0; i < healthgain; i++)
            {
                // Health caps at twice maxhealth.
                if (healthgain > 0 && other.GetComponent<playerscript>().health < other.GetComponent<playerscript>().maxhealth*2)
                {
                    other.GetComponent<playerscript>().health++;
                    gained = true;
                }
            }
            for (int i = 0; i < shieldgain; i++)
            {
                // Shield and health together cap at 24.
                if (shieldgain > 0 && other.GetComponent<playerscript>().shieldhp+ other.GetComponent<playerscript>().health < 24)
                {
                    other.GetComponent<playerscript>().shieldhp++;
                    gained = true;
                }
            }
            // If nothing was gained the pickup stays and nothing is paid.
            if (gained)
            {
                other.GetComponent<playerscript>().coins -= cost;

                Destroy(this.gameObject);
            }
        }   
    }
}
