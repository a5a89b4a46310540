using UnityEngine;

public class crateScript : MonoBehaviour
{
    Animator anim;
    public GameObject[] drops;
    public int dropchance;
    public int breakcount = 2;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void DestroySelf()
    {
        
        // Rolls 1 to 100; with dropchance 50, only rolls 1-49 pass, a 49% drop.
        if (Random.Range(1, 101) < dropchance)
        {
            Debug.Log("droped");
            // Integer Range excludes its maximum, so every drops index can be chosen.
            var drop = Instantiate(drops[Random.Range(0, drops.Length)]);
            drop.transform.position = transform.position;
        }

        Destroy(this.gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        if (breakcount<=0)
        {
            anim.SetBool("break", true);
        }
    }
}
