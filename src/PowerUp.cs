/*
 * Defines a pickup that changes the player's stats and flags when the player touches it. Start may
 * re-roll its stat gains at random for the two pill kinds, Update counts a one-second arming
 * delay, and OnTriggerEnter2D applies the effects to the player's playerscript once that delay has
 * passed. A passive item is paid for in coins and then applies capped counters, floored stat
 * changes and flags, while an active item only swaps the player's current power. After any passive
 * touch, bought or not, the player's two arrow pools are refreshed so arrows carry the current
 * values.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public int healthgain;
    public int coingain;
    public int keygain;
    public int shieldgain;
    public int maxhealthgain;
    public float speedgain;
    public float dmggain;
    public float rangegain;
    public float atkratemultiplier;
    public float atkrategain;
    public float shotspdgain;
    public float knockbackgain;
    public bool pierce;
    public bool pierceghost;
    public bool doubleshot;
    public bool flight;
    public bool splash;
    public bool gained;
    public string description;
    public int cost;
    public bool redpill;
    public bool bluepill;
    public bool activeitem;
    public bool orbital;
    public bool map;
    public bool arrowchange;
    public bool mirrorshot;
    public int powerno;
    public int orbitalnum;
    public int arrowchoice;
    /// <summary>
    /// Seconds since spawn, counted up to 1; the trigger ignores the player until it reaches 1.
    /// </summary>
    private float count;

   void Start()
   {
    // A red pill raises one of four stats chosen at random: 0.5 to speed, damage or range, or 0.25
    // to attack rate.
    if(redpill){
     int a =Random.Range(0,4);
     if(a==0){
         speedgain+=0.5f;
     }
      else if(a==1){
         dmggain+=0.5f;
     }
      else if(a==2){
         rangegain+=0.5f;
     }
      else if(a==3){
         atkrategain+=0.25f;
     }
    }
    else if(bluepill){
     int x =Random.Range(0,4);
     if(x==0){
         speedgain-=0.25f;
     }
      else if(x==1){
         dmggain-=0.25f;
     }
      else if(x==2){
         rangegain-=0.25f;
     }
      else if(x==3){
         atkrategain-=0.125f;
     }
     int y =Random.Range(0,4);
     // Steps i back and redraws y whenever it equals x, so the loop ends only once the raised stat
     // differs from the lowered one.
     for(int i= 0;i<1;i++){//error protection
         if(y==x){
             i--;
             y =Random.Range(0,4);
         }
     }

     if(y==0){
         speedgain+=0.5f;
     }
      else if(y==1){
         dmggain+=0.5f;
     }
      else if(y==2){
         rangegain+=0.5f;
     }
      else if(y==3){
         atkrategain+=0.25f;
     }
    }
   }
    // Update is called once per frame
    void Update()
    {
        if(count < 1f)
        {
            count += Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && count >= 1f)
        {
            playerscript ps = other.GetComponent<playerscript>();

            // A passive item needs coins of at least cost; a cost of 0 always passes. Coins are
            // paid before coingain is added back.
            if(!activeitem){
            if (ps.coins >= cost)
            {
                ps.coins -= cost;
                ps.powertxt.text = description;
                // Each gain is applied one point at a time so it stops at its cap: keys at
                // maxkeys, coins at maxcoins, maxhealth at 12, health at twice maxhealth.
                for(int i = 0;i<keygain;i++){
                        if(keygain>0 && ps.keys <ps.maxkeys){
                            ps.keys++;
                            gained =true;
                        }
                    }
                for(int i = 0;i<coingain;i++){
                        if(coingain>0 && ps.coins <ps.maxcoins){
                            ps.coins++;
                            gained =true;
                        }
                    }
                // Max health is raised before healing so the heal can fill the new room: maxhealth
                // 3, health 6, maxhealthgain 1 and healthgain 2 give maxhealth 4 and health 8.
                for(int i = 0;i<maxhealthgain;i++){
                        if(maxhealthgain>0 && ps.maxhealth <12){
                            ps.maxhealth++;
                            gained =true;
                        }
                    }
                for(int i = 0;i<healthgain;i++){
                        if(healthgain>0 && ps.health <ps.maxhealth*2){
                            ps.health++;
                            gained =true;
                        }
                    }
                // A negative maxhealthgain lowers maxhealth by one and trims health down to the
                // new cap of twice maxhealth.
                if(maxhealthgain<0){
                        ps.maxhealth--;
                        if(ps.health > ps.maxhealth*2){
                            ps.health=ps.maxhealth*2;
                        }
                    }
                for(int i = 0;i<shieldgain;i++){
                        // Shield points are added while shield plus health stays under 24.
                        if(shieldgain>0 && ps.shieldhp+ps.health <24){
                            ps.shieldhp++;
                            gained =true;
                        }
                    }

                // Stat deltas are added as they are, then floored: damage at 0.05, range at 0.25,
                // movement speed at 0.1.
                ps.knockback += knockbackgain;
                ps.arrowspdmultiplier += shotspdgain;
                ps.range += rangegain;
                ps.movspd += speedgain;
                ps.playerdmg += dmggain;
                if( ps.playerdmg < 0.05f){
                    ps.playerdmg = 0.05f;
                }
                if( ps.range < 0.25f){
                    ps.range = 0.25f;
                }
                if( ps.movspd <0.1f){
                    ps.movspd = 0.1f;
                }
                // A positive multiplier scales reloadmax before atkrategain is taken off: 0.5
                // times 0.8 is 0.4, minus 0.1 gives 0.3; the result is floored at 0.1.
                if(atkratemultiplier>0)
                {
                    ps.reloadmax *= atkratemultiplier;
                }
                ps.reloadmax -= atkrategain;
                 if( ps.reloadmax < 0.1f){
                    ps.reloadmax = 0.1f;
                }
                // Flags are only switched on here; a false field leaves the player's flag as it
                // was.
                if (pierce)
                {
                    ps.pierce = pierce;
                }
                if(pierceghost){
                    ps.pierceghost = pierceghost;
                }
                if (doubleshot)
                {
                    ps.doubleshot = doubleshot;
                }
                if (flight)
                {
                    ps.Flight();
                }
                if (splash)
                {
                    ps.splash = splash;
                }
                if(orbital){
                    ps.OrbActivate(orbitalnum);
                }
                if(map){
                    ps.MapItem();
                }
                if(arrowchange){
                    ps.ArrowChange(arrowchoice);
                }
                if(mirrorshot){
                    ps.mirrorshot = mirrorshot;
                }
                // The pickup is removed only when bought; one the player can't afford stays in
                // place.
                Destroy(gameObject);
            }
            // Copies the changed stats onto both arrow pools.
            ps.StatReset();
            ps.StatReset2();
            }
            else if(activeitem){
                ps.ChangePower(powerno);
                Destroy(gameObject);
            }
        }
    }
}
