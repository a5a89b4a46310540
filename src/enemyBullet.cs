using UnityEngine;

/// <summary>
/// A pooled monster bullet. It moves by spd each second and goes inactive, back in its pool, after
/// range seconds or when it hits.
/// </summary>
public class enemyBullet : MonoBehaviour
{
    public int dmg;
    public bool pierce;
    public float range;
    public float knockback;
    public Vector2 spd;
    float timer;

    void FixedUpdate()
    {
        transform.position += (Vector3)(spd * Time.deltaTime);
        timer += Time.deltaTime;
        if (timer > range)
        {
            BackToPool();
        }
    }
    void BackToPool()
    {
        timer = 0;
        gameObject.SetActive(false);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.GetComponent<playerscript>().Hurt(dmg);
            other.transform.position += (Vector3)(spd.normalized * knockback);
            BackToPool();
        }
        else if (!pierce && (other.gameObject.tag == "wall" || other.gameObject.tag == "roomwall" || other.gameObject.tag == "crate"))
        {
            BackToPool();
        }
    }
}
