using UnityEngine;

public class monsterSensor : MonoBehaviour
{
    public MonsterScript monster;
    // Start is called before the first frame update
    void Start()
    {
        // Destroys itself on start, so the trigger handlers below only run if an event arrives
        // before Start.
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Hands the real player transform to the monster, then removes the sensor so it fires
            // once.
            monster.playercoord = other.transform;
            monster.chaser = true;
            Destroy(this.gameObject);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            monster.chaser = false;
        }
    }
}
