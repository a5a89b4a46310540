/*
 * A chest that opens once when the player touches it, either by spending one key or freely when
 * dontneedkey is set, and then starts the Animator "break" state. The public methods set the
 * "chestopen" flag, spawn loot at droppos, and remove the chest. The keyed flag makes the opening
 * happen only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class keyBox : MonoBehaviour
{
    private Animator anim;
    public bool keyed;
    public bool dontneedkey;
    public GameObject[] drops;
    public int dropchance;
    public int dropchance2;
    public int dropchance3;
    public int dropchance4;
    public int dropchance5;
    public GameObject droppos;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
    public void ChestOpen()
    {
        anim.SetBool("chestopen", true);
    }
    
    public void itemDrop()
    {
        // One roll from 1 to 100 is shared by all five thresholds, so a drop happens when the roll
        // is below its chance. For example, with chances 50 and 20, a roll of 15 spawns two items
        // and a roll of 30 spawns one. A chance of 101 always drops, and 1 or less never does.
        int roll = Random.Range(1,101);
        if (roll < dropchance)
        {
            GameObject drop = Instantiate(drops[Random.Range(0, drops.Length)]);
            drop.transform.position = droppos.transform.position;
            // Each drop needs a Rigidbody2D and gets a random sideways push between -20 and 20
            // with a fixed upward push of 5.
            drop.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-20f, 20f), 5));
        }
        if (roll < dropchance2)
        {
            GameObject drop = Instantiate(drops[Random.Range(0, drops.Length)]);
            drop.transform.position = droppos.transform.position;
            drop.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-20f, 20f), 5));
        }
        if (roll < dropchance3)
        {
            GameObject drop = Instantiate(drops[Random.Range(0, drops.Length)]);
            drop.transform.position = droppos.transform.position;
            drop.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-20f, 20f), 5));
        }
        if (roll < dropchance4)
        {
            GameObject drop = Instantiate(drops[Random.Range(0, drops.Length)]);
            drop.transform.position = droppos.transform.position;
            drop.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-20f, 20f), 5));
        }
        if (roll < dropchance5)
        {
            GameObject drop = Instantiate(drops[Random.Range(0, drops.Length)]);
            drop.transform.position = droppos.transform.position;
            drop.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-20f, 20f), 5));
        }
    }
    /// <summary>
    /// This runs on every physics step while the two bodies touch, so keyed stops a key from being
    /// spent again.
    /// </summary>
    private void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            if (coll.gameObject.GetComponent<playerscript>().keys > 0 && !keyed && !dontneedkey)
            {
                keyed = true;
                coll.gameObject.GetComponent<playerscript>().keys--;
                anim.SetBool("break", true);
            }
            if (!keyed && dontneedkey)
            {
                keyed = true;
                anim.SetBool("break", true);
            }
        }
    }
}
