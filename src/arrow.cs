using UnityEngine;

/// <summary>
/// Sits on child 0 of an arrow prefab, whose root carries the Rigidbody2D. Once fired, when its root
/// has left the bow, it flies for range seconds and then goes back to its pool: the root inactive
/// under parentobj again.
/// </summary>
public class arrow : MonoBehaviour
{
    public float dmg;
    public float knockback;
    public float range;
    public bool pierce;
    public bool pierceghost;
    public bool splash;
    public bool mirror;
    public float mirrorrange;
    public GameObject parentobj;
    public playerscript ps;
    AudioSource aud;
    float timer;
    bool mirrored;

    public void AudSet(AudioSource audio)
    {
        aud = audio;
    }
    void FixedUpdate()
    {
        if (transform.parent.parent == null)
        {
            timer += Time.deltaTime;
            if (timer > range)
            {
                BackToPool();
            }
        }
    }
    void BackToPool()
    {
        timer = 0;
        mirrored = false;
        transform.parent.gameObject.SetActive(false);
        transform.parent.SetParent(parentobj.transform);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        string tag = other.gameObject.tag;
        Rigidbody2D rb = transform.parent.GetComponent<Rigidbody2D>();
        if (tag == "monster" || tag == "monsterwithnoknockback" || tag == "monsterpart")
        {
            // A monster part's MonsterScript sits on a parent.
            MonsterScript monster = other.GetComponentInParent<MonsterScript>();
            monster.Hurt(dmg);
            if (tag == "monster")
            {
                // Pushed about knockback units along the flight, over 0.1 seconds.
                monster.KnockBackMethod(rb.velocity.normalized * knockback * 10f, 0.1f);
            }
            aud.Play();
            if (splash)
            {
                // Four arrows of the second pool fly outwards from the hit.
                for (int i = 0; i < 4; i++)
                {
                    ps.Shoot2(transform.position, new Vector2(Mathf.Cos(i * Mathf.PI / 2f), Mathf.Sin(i * Mathf.PI / 2f)));
                }
            }
            if (!pierce)
            {
                BackToPool();
            }
        }
        else if (tag == "crate" || tag == "wall")
        {
            if (tag == "crate")
            {
                other.GetComponent<crateScript>().breakcount--;
            }
            if (!pierceghost)
            {
                BackToPool();
            }
        }
        else if (tag == "roomwall")
        {
            // A mirror arrow turns back once and flies mirrorrange seconds more.
            if (mirror && !mirrored)
            {
                mirrored = true;
                rb.velocity = -rb.velocity;
                transform.parent.Rotate(Vector3.forward, 180f);
                timer = range - mirrorrange;
            }
            else
            {
                BackToPool();
            }
        }
    }
}
