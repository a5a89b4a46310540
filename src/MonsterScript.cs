using UnityEngine;
public class MonsterScript : MonoBehaviour
{
    public bool chaser;
    public bool ischaser;
    public bool isshooter;
    public bool ischarger;
    public bool shootnow;
    public bool rotateleftright;
    public bool attack1;
    public bool awakeable;
    public bool jumper;
    public bool attack2;
    public bool orbit;
    public CircleCollider2D trigger;
    public float spd;
    public float chargespd;
    public float attackanimdist;
    public float shootattackrate;
    public float shootatktimer;
    public float shootknockback;
    public float shootrange;
    public float attack1timer;
    public float attack1max;
    public float jumpspd;
    public float laserangle;
    public float laserspd;
    public int secondphasehp;
    public Animator anim;
    public float health;
    public float orbitspd;
    public RoomManager roomscript;
    public GameObject[] drops;
    public int dropchance;
    public int attack2chance;
    public GameObject orbital;
    public GameObject bullet;
    public GameObject jumpcontroller;
    public GameObject bulletpool;
    public bool pierceshot;
    public bool isthereattackanim;
    public bool secondphase;
    public Vector2[] shootdir;
    public Vector2[] shootdir2;
    public Vector2[] shootdirx;
    public GameObject[] bulletobj;
    public GameObject[] spawnmobprefab;
    public Transform playercoord;
    public Transform spawnpos;
    public Transform shootpos;
    private float distanceFromPlayer;
    public float shotspd = 3;
    public int dmg = 1;
    public int shootdmg = 1;
    public Vector3 walkrotation;
    public Vector3 normalwalkrotation;
    public Vector3 chargepos;
    public Vector3 chargedir;
    public Vector3 jumppos;
    public SpriteRenderer[] hurtablesprite;
    public Color[] colorofsprite;
    public Color hurtcolor;
    private float hurttimer;
    public LaserScript laser;
    public LaserScript laser2;
    public LaserScript laser3;
    public LaserScript laser4;
    public LaserScript laser5;
    public AudioSource walkaud;
    public AudioClip[] walkclip;
    public AudioSource Laseraud;
    public bool knockback;
    private Vector3 knockbackpos;
    public float knockbacktimer;
    public float knockbacktimermax;
    // Start is called before the first frame update
    void Start()
    {
        // A missing player reference falls back to this transform, so distance checks start at
        // zero and the monster counts as within range until the reference is replaced.
        if (playercoord == null)
        {
            playercoord = this.transform;
        }
        if (shootpos == null)
        {
            shootpos = this.transform;
        }
        if (bulletpool != null)
        {
            // The pool is unparented so pooled bullets do not move or rotate with the monster; it
            // is destroyed explicitly in DestroySelf.
            bulletpool.transform.SetParent(null);
        }
        // Randomised start staggers attack timers so monsters of the same kind do not attack in
        // lockstep; with attack1max 5 the timer starts between 0 and 4.
        attack1timer = Random.Range(0, attack1max-1);
        shootatktimer = Random.Range(0, shootattackrate-1);
        // Lasers are nested: laser2 only gets a room position if laser exists, laser3 only if
        // laser2 exists, and so on. Needs roomscript set whenever laser is set.
        if (laser != null)
        {
            laser.room = roomscript.gameObject.transform.position;
            if (laser2 != null)
            {
                laser2.room = roomscript.gameObject.transform.position;
                if (laser3 != null)
                {
                    laser3.room = roomscript.gameObject.transform.position;
                    if (laser4 != null)
                    {
                        laser4.room = roomscript.gameObject.transform.position;
                        if (laser5 != null)
                        {
                            laser5.room = roomscript.gameObject.transform.position;
                        }
                    }
                }
            }
        }
        // Overwrites any Inspector-assigned animator with the one on this object.
        anim = GetComponent<Animator>();
    }
    /// <summary>
    /// Called from animation events; walkclip must hold at least one clip.
    /// </summary>
    public void WalkSound()
    {
        walkaud.clip = walkclip[Random.Range(0, walkclip.Length)];
        walkaud.Play();
    }
    void FixedUpdate()
    {
        if (knockback)
        {
            // knockbackpos is a velocity in world space, so the distance moved is dir times
            // elapsed time until knockbacktimermax is passed, whichever way the monster faces.
            this.transform.Translate(knockbackpos * Time.deltaTime, Space.World);
            knockbacktimer += Time.deltaTime;
            if (knockbacktimer > knockbacktimermax)
            {
                knockback = false;
            }
        }
        if (orbit)
        {
            orbital.transform.Rotate(Vector3.forward, Time.deltaTime * orbitspd);
        }
        if (laser != null)
        {
            // Compared as ints so the laser stops turning once within a degree of the target
            // instead of oscillating around a float value; an aim of 360 is the same as 0.
            if ((int)laser.angle != (int)laserangle % 360)
            {
                AddLaserAngle(laserspd, laserangle);
            }
        }
        // hurttimer is parked at 101 after the flash ends, so colours are restored once per hit
        // rather than every frame. colorofsprite must be at least as long as hurtablesprite.
        if (hurttimer < 100)
        {
            hurttimer += Time.deltaTime;
            if (hurttimer >= 0.1)
            {
                for (int i = 0; i < hurtablesprite.Length; i++)
                {
                    hurtablesprite[i].color = colorofsprite[i];
                }
                hurttimer = 101;
            }
        }
        // The timer stops counting while a shot is pending; ShootEnded resets it to zero.
        if (!shootnow && shootatktimer < shootattackrate)
        {
            shootatktimer += Time.deltaTime;
        }
        if (shootatktimer > shootattackrate)
        {
            shootnow = true;
        }
        if (attack1)
        {
            if (!attack2)
            {
                // attack1timer is shared by both attacks and only reset by attack1End or
                // attack2End, so the next attack waits for the animation to finish.
                if (attack1timer > attack1max && !anim.GetBool("attack1"))
                {
                    anim.SetBool("attack1", true);
                }
                else if (attack1timer < attack1max)
                {
                    attack1timer += Time.deltaTime;
                }
            }else if (attack2)
            {
                if (attack1timer > attack1max && !anim.GetBool("attack1") && !anim.GetBool("attack2"))
                {
                    // Random.Range(0, 101) yields 0 to 100, so attack2chance 30 picks attack2 for
                    // rolls 0 to 30, about 31 percent.
                    if (Random.Range(0, 101) > attack2chance)
                    {
                        anim.SetBool("attack1", true);
                    }else
                    {
                        anim.SetBool("attack2", true);
                    }
                }
                else if (attack1timer < attack1max)
                {
                    attack1timer += Time.deltaTime;
                }
            }
            
        }
        if (isshooter && shootnow)
        {
            anim.SetBool("attackshoot", true);
            shootnow = false;
        }
        if (ischarger)
        {
            if (rotateleftright)
            {
                // Rotation only flips when it exactly matches one of the two presets, so any other
                // euler angle leaves facing unchanged.
                if (chargedir.x <= 0 && this.transform.eulerAngles == normalwalkrotation)
                {
                    this.transform.eulerAngles = walkrotation;
                }
                else if (chargedir.x > 0 && this.transform.eulerAngles == walkrotation)
                {
                    this.transform.eulerAngles = normalwalkrotation;
                }
            }
            // Knockback suspends charge movement but not the facing flip.
            if (!knockback)
            {
                this.transform.position += chargedir * chargespd * Time.deltaTime;
            }
        }
        if (jumper)
        {
            jumpcontroller.transform.position = Vector3.MoveTowards(jumpcontroller.transform.position, jumppos, jumpspd * Time.deltaTime);
        }
        if (ischaser && chaser)
        {
            anim.SetBool("moving", true);
            if (rotateleftright)
            {
                if (playercoord.position.x - this.transform.position.x <= 0 && this.transform.eulerAngles == normalwalkrotation)
                {
                    this.transform.eulerAngles = walkrotation;
                }else if (playercoord.position.x - this.transform.position.x > 0 && this.transform.eulerAngles == walkrotation)
                {
                    this.transform.eulerAngles = normalwalkrotation;
                }
            }
            if (!knockback)
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, playercoord.position, spd * Time.deltaTime);
            }
        }
        else if (ischaser)
        {
            anim.SetBool("moving", false);
        }
        if (isthereattackanim)
        {
            if (Vector3.Distance(playercoord.position, this.transform.position) < attackanimdist)
            {
                anim.SetBool("attack", true);
            }else
            {
                anim.SetBool("attack", false);
            }
        }
        distanceFromPlayer = Vector3.Distance(playercoord.position, this.transform.position);
        // 16 units is the chase radius; beyond it the monster stops chasing. This runs every
        // frame, so it overrides chaser set elsewhere.
        if (!chaser && distanceFromPlayer <= 16f)
        {                 
            chaser = true;
        }else if(chaser && distanceFromPlayer > 16f)
        {
            chaser = false;
        }

    }
    /// <summary>
    /// Uses shootdir when facing normalwalkrotation, otherwise shootdirx, which must be at least as
    /// long as shootdir because ShootX loops over shootdir's length.
    /// </summary>
    public void BulletXDirectionShoot()
    {        
        if (this.transform.eulerAngles == normalwalkrotation)
        {
            Shoot();
        }
        else
        {
            ShootX();
        }
    }
    /// <summary>
    /// Converts the player's direction into laser degrees: acos of horizontal offset over distance
    /// gives 0 to 90 degrees, then each quadrant maps it. Example: player directly up-right at 45
    /// degrees gives 180 minus 45, 135. If the player sits exactly on the monster, the division is
    /// 0 by 0 and the angle is NaN.
    /// </summary>
    public void SetLaserAngleToPlayer()
    {
        float distance = Vector3.Distance(this.transform.position, playercoord.position);
        float xdistance = Mathf.Abs(playercoord.transform.position.x - this.transform.position.x);
        float angle = Mathf.Rad2Deg * Mathf.Acos(xdistance / distance);
        int xdir = 0;
        int ydir = 0;
        if (playercoord.position.x - this.transform.position.x > 0)
        {
            xdir = 1;
        }
        else
        {
            xdir = -1;
        }
        if (playercoord.position.y - this.transform.position.y > 0)
        {
            ydir = 1;
        }
        else
        {
            ydir = -1;
        }
        if (ydir == 1 && xdir == -1)
        {            
            laserangle = angle;                   
        }
        else if (ydir == 1 && xdir == 1)
        {            
            laserangle = 180 - angle;                  
        }
        else if (ydir == -1 && xdir == 1)
        {            
            laserangle = 180 + angle;            
        }
        else if (ydir == -1 && xdir == -1)
        {            
            laserangle = 360 - angle;                   
        }
    }
    /// <summary>
    /// Same angle as SetLaserAngleToPlayer, snapped to the nearest of 0, 90, 180 or 270. Boundary
    /// values such as 45 fall into the first matching range.
    /// </summary>
    public void SetLaserAngleCloseToPlayer()
    {
        float distance = Vector3.Distance(this.transform.position, playercoord.position);
        float xdistance = Mathf.Abs(playercoord.transform.position.x - this.transform.position.x);
        float angle = Mathf.Rad2Deg * Mathf.Acos(xdistance / distance);
        int xdir = 0;
        int ydir = 0;
        if (playercoord.position.x - this.transform.position.x > 0)
        {
            xdir = 1;
        }
        else
        {
            xdir = -1;
        }
        if (playercoord.position.y - this.transform.position.y > 0)
        {
            ydir = 1;
        }
        else
        {
            ydir = -1;
        }
        float newangle = 0;
        Debug.Log(angle.ToString());
        if (ydir == 1 && xdir == -1)
        {
            newangle = angle;
        }
        else if (ydir == 1 && xdir == 1)
        {
            newangle = 180 - angle;
        }
        else if (ydir == -1 && xdir == 1)
        {
            newangle = 180 + angle;
        }
        else if (ydir == -1 && xdir == -1)
        {
            newangle = 360 - angle;
        }

        if (newangle >= 0&&newangle<=45 || newangle >= 315&&newangle<360)
        {
            laserangle = 0f;
        }
        else if (newangle >= 45 && newangle <= 135)
        {
            laserangle = 90f;
        }
        else if (newangle >= 135 && newangle <= 225)
        {
            laserangle = 180f;
        }
        else if (newangle >= 225 && newangle <= 315)
        {
            laserangle = 270f;
        }
    }
    public void SetJumpPos()
    {
        jumppos = playercoord.position;
    }
    /// <summary>
    /// Detaches the controller first, then parents this monster to it, so moving the controller
    /// toward jumppos carries the monster.
    /// </summary>
    public void SetJumpControllerasParent()
    {
        jumpcontroller.transform.SetParent(null);
        this.transform.SetParent(jumpcontroller.transform);
    }
    public void JumpStart()
    {
        jumper = true;
    }
    public void JumpEnd()
    {
        jumper = false;
    }
    /// <summary>
    /// Each spawned monster is added to the room count so the room tracks it; DestroySelf
    /// decrements it again.
    /// </summary>
    public void SpawnMobs()
    {
        GameObject spawn;
        spawn = Instantiate(spawnmobprefab[Random.Range(0, spawnmobprefab.Length)]);
        spawn.transform.position = spawnpos.position;
        spawn.GetComponent<MonsterScript>().playercoord = playercoord;
        spawn.GetComponent<MonsterScript>().roomscript = roomscript;
        roomscript.monstercount++;
    }
    public void Charge()
    {
        ischarger = true;
        chargepos = playercoord.transform.position;
        // Direction is fixed when the charge starts, so the charger keeps going in a straight line
        // even if the player moves.
        chargedir = (chargepos - this.transform.position).normalized;
    }
    public void ChargeEnd()
    {
        Debug.Log("chargeend");
        ischarger = false;
    }
    public void attack1End()
    {
        attack1timer = 0;
        anim.SetBool("attack1", false);
    }
    public void attack2End()
    {
        attack1timer = 0;
        anim.SetBool("attack2", false);
    }
    /// <summary>
    /// insideUnitCircle times 5 gives random speeds from 0 up to 5 in any direction; one bullet per
    /// shootdir entry.
    /// </summary>
    public void ShootRandominCircle()
    {
        for (int i = 0; i < shootdir.Length; i++)
        {
            GameObject freebullet = null;
            for (int j = 0; j < bulletobj.Length; j++)
            {
                // Takes the first inactive pooled bullet; when all are active the shot is silently
                // skipped. Setting j to the length ends the search.
                if (!bulletobj[j].activeSelf)
                {
                    freebullet = bulletobj[j];
                    j = bulletobj.Length;
                }
            }
            if (freebullet != null)
            {
                freebullet.SetActive(true);
                freebullet.GetComponent<enemyBullet>().dmg = shootdmg;
                freebullet.GetComponent<enemyBullet>().pierce = pierceshot;
                freebullet.GetComponent<enemyBullet>().range = shootrange;
                freebullet.GetComponent<enemyBullet>().knockback = shootknockback;
                freebullet.transform.position = shootpos.position;
                freebullet.GetComponent<enemyBullet>().spd = Random.insideUnitCircle*5;
            }
        }
    }   
    /// <summary>
    /// Normalised direction gives every bullet exactly speed 3.
    /// </summary>
    public void ShootRandomonCircle()
    {
        for (int i = 0; i < shootdir.Length; i++)
        {
            GameObject freebullet = null;
            for (int j = 0; j < bulletobj.Length; j++)
            {
                if (!bulletobj[j].activeSelf)
                {
                    freebullet = bulletobj[j];
                    j = bulletobj.Length;
                }
            }
            if (freebullet != null)
            {
                freebullet.SetActive(true);
                freebullet.GetComponent<enemyBullet>().dmg = shootdmg;
                freebullet.GetComponent<enemyBullet>().pierce = pierceshot;
                freebullet.GetComponent<enemyBullet>().range = shootrange;
                freebullet.GetComponent<enemyBullet>().knockback = shootknockback;
                freebullet.transform.position = shootpos.position;
                freebullet.GetComponent<enemyBullet>().spd = Random.insideUnitCircle.normalized*3;
            }
        }
    }
    public void Shoot()
    {
        for (int i = 0; i < shootdir.Length; i++)
        {
            GameObject freebullet = null;
            for (int j = 0; j < bulletobj.Length; j++)
            {
                if (!bulletobj[j].activeSelf)
                {
                    freebullet = bulletobj[j];
                    j = bulletobj.Length;
                }
            }
            if (freebullet != null)
            {
                freebullet.SetActive(true);
                enemyBullet bulletscript;
                bulletscript = freebullet.GetComponent<enemyBullet>();
                bulletscript.dmg = shootdmg;
                bulletscript.pierce = pierceshot;
                bulletscript.range = shootrange;
                bulletscript.knockback = shootknockback;
                freebullet.transform.position = shootpos.position;
                bulletscript.spd = shootdir[i];
            }
        }
    }
    public void ShootX()
    {
        for (int i = 0; i < shootdir.Length; i++)
        {
            GameObject freebullet = null;
            for (int j = 0; j < bulletobj.Length; j++)
            {
                if (!bulletobj[j].activeSelf)
                {
                    freebullet = bulletobj[j];
                    j = bulletobj.Length;
                }
            }
            if (freebullet != null)
            {
                freebullet.SetActive(true);
                enemyBullet bulletscript;
                bulletscript = freebullet.GetComponent<enemyBullet>();
                bulletscript.dmg = shootdmg;
                bulletscript.pierce = pierceshot;
                bulletscript.range = shootrange;
                bulletscript.knockback = shootknockback;
                freebullet.transform.position = shootpos.position;
                bulletscript.spd = shootdirx[i];
            }
        }
    }
    public void ShootatPlayer()
    {
        GameObject freebullet = null;
        for (int i = 0; i < bulletobj.Length; i++)
        {
            if (!bulletobj[i].activeSelf)
            {
                freebullet = bulletobj[i];
                i = bulletobj.Length;
            }
        }
        if (freebullet != null)
        {
            // Speed is shotspd regardless of distance; if the player stands on shootpos the
            // normalised vector is zero and the bullet does not move.
            Vector3 direction = (playercoord.transform.position - shootpos.position).normalized * shotspd;
            freebullet.SetActive(true);
            enemyBullet bulletscript;
            bulletscript = freebullet.GetComponent<enemyBullet>();
            bulletscript.dmg = shootdmg;
            bulletscript.pierce = pierceshot;
            bulletscript.range = shootrange;
            bulletscript.knockback = shootknockback;
            freebullet.transform.position = shootpos.position;
            bulletscript.spd = new Vector2(direction.x,direction.y);
        }
    }
    public void Shoot2()
    {
        for (int i = 0; i < shootdir2.Length; i++)
        {
            GameObject freebullet = null;
            for (int j = 0; j < bulletobj.Length; j++)
            {
                if (!bulletobj[j].activeSelf)
                {
                    freebullet = bulletobj[j];
                    j = bulletobj.Length;
                }
            }
            if (freebullet != null)
            {
                freebullet.SetActive(true);
                enemyBullet bulletscript;
                bulletscript = freebullet.GetComponent<enemyBullet>();
                bulletscript.dmg = shootdmg;
                bulletscript.pierce = pierceshot;
                bulletscript.range = shootrange;
                bulletscript.knockback = shootknockback;
                // Unlike the other shoot methods this fires from the monster's own position, not
                // shootpos.
                freebullet.transform.position = this.transform.position;
                bulletscript.spd = shootdir2[i];
            }
        }
    }
    public void ShootEnded()
    {
        shootatktimer = 0;
        anim.SetBool("attackshoot", false);
    }
    public void DestroySelf()
    {
        // Random.Range(1, 101) yields 1 to 100, so dropchance 25 drops on rolls 1 to 24, 24
        // percent; dropchance 0 or 1 never drops.
        if (Random.Range(1,101) < dropchance && drops.Length > 0)
        {
            GameObject pickup;
            pickup = Instantiate(drops[Random.Range(0, drops.Length)]);
            pickup.transform.position = this.transform.position;
        }
        if (bulletpool != null)
        {
            Destroy(bulletpool);
        }
        // Keeps the room's monster count in step with SpawnMobs; destroying a monster by other
        // means skips this.
        roomscript.monstercount--;
        Destroy(this.gameObject);
    }
    public void Hurt(float dmg)
    {
        for (int i = 0; i < hurtablesprite.Length; i++)
        {
            hurtablesprite[i].color = hurtcolor;
        }
        hurttimer = 0;
        if (awakeable)
        {
            anim.SetBool("awake", true);
        }
        health -= dmg;
        // Can trigger on every hit below the threshold; setting the same bool again has no further
        // effect.
        if (secondphase &&health <= secondphasehp)
        {
            anim.SetBool("secondphase", true);
        }
        if (health <= 0)
        {

            anim.SetBool("death", true);
        }
    }
    public void OrbitChangeSpd(int spd)
    {
        orbitspd = spd;
    }
    public void OrbitDirection(int chance)
    {
        if (Random.Range(0,101)<chance)
        {
            orbitspd *= -1;
        }
    }
    public void Laser()
    {
        laser.angle = laserangle;
        laser.ShootLaser();
    }
    public void Laser1withoutangle()
    {
        laser.ShootLaser();
    }
    public void Laser2()
    {
        laser2.ShootLaser();
    }
    public void Laser3()
    {
        laser3.ShootLaser();
    }
    public void Laser4()
    {
        laser4.ShootLaser();
    }
    public void Laser5()
    {
        laser5.ShootLaser();
    }
    public void LaserSound()
    {
        Laseraud.Play();
    }
    public void AddLaserAngle(float spd, float angle)
    {
        // Turns the shorter way round: increases when the target is ahead by at most 180 degrees,
        // counted across 0, otherwise decreases. The angle is kept within 0 to 360.
        if((angle - laser.angle + 360) % 360 <= 180)
        {
            laser.angle += Time.deltaTime*spd;
        }
        else
        {
            laser.angle -= Time.deltaTime * spd;
        }        
        if (laser.angle < 0)
        {
            laser.angle += 360;
        }
        else if (laser.angle >= 360)
        {
            laser.angle -= 360;
        }
    }
    public void KnockBackMethod(Vector3 dir,float knockbacktimerx)
    {
        knockback = true;
        knockbackpos = dir;
        knockbacktimer = 0;
        knockbacktimermax = knockbacktimerx;
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Any solid contact with a non-player tag from this list cancels knockback so the monster
        // stops sliding into obstacles.
        if (coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<playerscript>().Hurt(dmg);
        }else if (coll.gameObject.tag == "crate")
        {
            if (knockback)
            {
                knockback = false;
            }
        }else if (coll.gameObject.tag == "monster")
        {
            if (knockback)
            {
                knockback = false;
            }
        }else if (coll.gameObject.tag == "monsterwithnoknockback")
        {
            if (knockback)
            {
                knockback = false;
            }
        }else if (coll.gameObject.tag == "monsterpart")
        {
            if (knockback)
            {
                knockback = false;
            }
        }else if (coll.gameObject.tag == "wall")
        {
            if (knockback)
            {
                knockback = false;
            }
        }else if (coll.gameObject.tag == "roomwall")
        {
            if (knockback)
            {
                knockback = false;
            }
        }
    }
}
