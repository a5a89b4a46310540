/*
 * Drives the player: FixedUpdate reads the left joystick to move and the right joystick to aim and
 * fire automatically whenever the reload timer has run past reloadmax. Arrows come from two rings
 * of 50 pre-built, inactive arrows each, reused in turn through arrowcount and arrowcount2.
 * Pickups change the stat fields, and those changes reach pooled arrows only through StatReset and
 * StatReset2 or by rebuilding the pools. Update runs the HUD text, the reload timer and the
 * invincibility timer that Hurt and the dash both rely on, and FixedUpdate also eases the camera
 * toward a point between camnewpos and the player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class playerscript : MonoBehaviour
{
    public Rigidbody2D rb;
    public GameObject joy;
    public float moveSpeed = 6.0f;
    public int rotationSpeed = 8;
    public float jumpspd;
    public float arrowspdmultiplier;
    public float rtimer;
    public float reloadmax;
    public float movspd;
    public float invincibletimer;
    public float invincibletimermax;
    public float playerdmg;
    public float knockback;
    public float range;
    public float ptxttimer;
    public bool pierce;
    public bool pierceghost;
    public bool doubleshot;
    public bool mirrorshot;
    public bool splash;
    public int health;
    public int maxhealth;
    public int shieldhp;
    public int keys;
    public int coins;
    public int maxcoins;
    public int maxkeys;
    public int mana;
    public int maxmana;
    public bool jumpbool;
    public Vector2 spd;
    public Vector2 arrowspd;
    public LeftJoystick leftJoystick;
    public RightJoystick rightJoystick;
    public Transform rotationTarget;
    public Animator anim;
    private Vector3 leftJoystickInput;
    private Vector3 rightJoystickInput;
    public GameObject bow,arrow,arrowpos,arrowposdleft,arrowposdright,arrowprefab;
    public GameObject band1,band2,band11,band22;
    /// <summary>
    /// The four arrays of each pool run in parallel: index i in each holds the object, arrow
    /// script, rigidbody and circle collider of the same arrow.
    /// </summary>
    private GameObject[] arrowpool = new GameObject[50];
    private arrow[] arrowscriptpool = new arrow[50];
    private Rigidbody2D[] rigidbodyarrowpool = new Rigidbody2D[50];
    private CircleCollider2D[] collpool = new CircleCollider2D[50];
    /// <summary>
    /// The second pool's arrows get half the range, and StatReset2 also halves their damage; they
    /// are fired through Shoot2 with a position and velocity given by the caller.
    /// </summary>
    private GameObject[] arrowpool2 = new GameObject[50];
    private arrow[] arrowscriptpool2 = new arrow[50];
    private Rigidbody2D[] rigidbodyarrowpool2 = new Rigidbody2D[50]; 
    private CircleCollider2D[] collpool2 = new CircleCollider2D[50];
    public GameObject legright;
    public GameObject legleft;
    public GameObject orbital; 
    public SpriteRenderer[] playersprite;
    public Color hurtcolor;
    public Color normcolor;
    public Vector3 camnewpos;
    public float camspeed =10.0f;
    public Camera mainCamera;
    public Text cointxt,keytxt,powertxt,manatxt,manacosttxt;
    public int power,level;
    public AudioSource walkaud,arrowimpactaud,shootaud;
    public AudioClip[] walkclip;
    public GameObject[] arrowchoice,orb;
    public int arrowint;
    public Sprite[] powerimages;
    public Image powimg;
    public GameObject[] powerprefab;
    private bool dash;
    private Vector3 dashvect;
    public int[] powermanacost;
    /// <summary>
    /// Next slot to fire in each pool; each wraps from 50 back to 0.
    /// </summary>
    public int arrowcount,arrowcount2;
    public MapManager[] mapman;
    public AdScript adman;
    public GameObject gameoverobject;
    void Start()
    {
        // Start puts the player and legs back on layer 0; Flight moves them to layer 10, which the
        // two IgnoreLayerCollision calls below keep from colliding with layers 8 and 9.
        gameObject.layer = 0;
        legleft.layer = 0;
        legright.layer = 0;
        manatxt.text = "Mana:"+mana.ToString()+"/"+maxmana.ToString();
        // The prefab must be chosen before the pools are spawned, since both spawn methods
        // instantiate it.
        arrowprefab=arrowchoice[arrowint];
        anim = GetComponent<Animator>();
        Physics2D.IgnoreLayerCollision(9,10);
        Physics2D.IgnoreLayerCollision(8,10);
        mainCamera = Camera.main;
        rb = GetComponent<Rigidbody2D>();
        if(transform.GetComponent<Rigidbody2D>() == null)
        {
            Debug.LogError("A RigidBody component is required on this game object.");
        }
        else
        {
            rb = transform.GetComponent<Rigidbody2D>();
        }

        if(leftJoystick == null)
        {
            Debug.LogError("The left joystick is not attached.");
        }

        if(rightJoystick == null)
        {
            Debug.LogError("The right joystick is not attached.");
        }

        // Spawning leaves the arrow field pointing at the last arrow built for the first pool.
        SpawnBulletPool2();
        SpawnBulletPool();
    
    }

    public void NewGame() {
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}


    public void MapItem(){
        for(int i = 0;i<mapman.Length;i++){
                mapman[i].Mappeditemobtained();
                }
    }
    public void OrbActivate(int orbint){
        orb[orbint].SetActive(true);
    }
    public void Flight(){
       gameObject.layer=10;
       legleft.layer=10;
       legright.layer=10;
    }
    /// <summary>
    /// Power 0 means none held; otherwise the held power's prefab is dropped at the player. pow is
    /// 1-based into the image, prefab and mana-cost arrays, so pow 2 reads index 1.
    /// </summary>
    public void ChangePower(int pow){
      if(power!=0){
        GameObject powup = Instantiate(powerprefab[power-1]);
        powup.transform.position=transform.position;
        }
        powimg.sprite = powerimages[pow-1];
        power = pow;
        manacosttxt.text = powermanacost[pow-1].ToString();
    }
    public void ManaDisplay(){
        manatxt.text = "Mana:"+mana.ToString()+"/"+maxmana.ToString();
    }
    /// <summary>
    /// Both pools are destroyed and rebuilt from the new prefab, taking the current stats with
    /// them; the ring counters are kept, which still fits the same 50 slots.
    /// </summary>
    public void ArrowChange(int x){
        arrowint =x;
        arrowprefab =arrowchoice[arrowint];
        DestroyBulletPool2();
        SpawnBulletPool2();
        DestroyBulletPool();
        SpawnBulletPool();
    }
    public void WalkSound(){
        walkaud.clip = walkclip[Random.Range(0,walkclip.Length)];
        walkaud.Play();
    }
   /// <summary>
   /// Power 1 heals one point for 3 mana, power 2 heals up to two points for 5 mana, power 3 spends
   /// 1 mana on a 0.22 second dash. With maxhealth 3 and health 5, power 2 gives one point to 6,
   /// skips the second, and still costs 5.
   /// </summary>
   public void PowerUp(){
       if(power==1){
           if(maxhealth*2 > health && mana>=3){
               health+=1;
               mana-=3;
           }
           Debug.Log("power1");
       }
       else if(power ==2){ 
        if(maxhealth*2 > health && mana>=5){
               health+=1;
               if(maxhealth*2 > health){
               health+=1;}
               mana-=5;
           }
           Debug.Log("power2");
       }
       else if(power == 3){
          if(mana>=1){
           mana-=1;
           Dash();
           Invoke("DashDone",0.22f);  
          }
       }
       ManaDisplay();
   }
   /// <summary>
   /// Starting the timer 0.5 under its max makes Hurt ignore damage until Update counts it past max
   /// again.
   /// </summary>
   public void Dash(){
       dash = true;
       // The dash direction is fixed from the left stick at this moment; a centred stick gives a
       // zero vector.
       dashvect = leftJoystickInput.normalized;
       invincibletimer = (invincibletimermax-0.5f);
   }
   public void DashDone(){
       dash = false;
       dashvect = leftJoystickInput.normalized;
       // Setting the timer just past max ends the invulnerability when the dash ends.
       invincibletimer = invincibletimermax+0.1f;
   }
    /// <summary>
    /// Damage counts only when the invincibility timer is past its max. Shield points soak damage
    /// one by one first: shieldhp 2 and dmg 3 leave shieldhp 0 and take 1 health.
    /// </summary>
    public void Hurt(int dmg){
        
        if(invincibletimer>invincibletimermax){
            int shields = shieldhp;
            for(int i = 0;i<shields;i++){
               if(dmg>0){
               shieldhp--;
               dmg--;
               }
            }
        health-=dmg;
        invincibletimer=0;
        
        for(int i = 0;i<playersprite.Length;i++){
            playersprite[i].color = hurtcolor;
        }
        // At zero or below only the animator's death flag is set; Death itself is not called here.
        if(health <=0){
            anim.SetBool("death",true);
        }
        }
       
    }
    public void Death(){
        gameObject.SetActive(false);
        gameoverobject.SetActive(true);
    }
    public void ShowAd(){
        adman.showInterstitialAd();
    }
    public void BowFalse(){
        bow.SetActive(false);
    }

    public void RightJoyDown(){
       bow.SetActive(true);
    }
    public void RightUp(){
         bow.SetActive(false);
    }
      /// <summary>
      /// Releasing the right stick fires the arrow object currently held on the bow, not a pooled
      /// one, then builds a fresh one on the bow with damage, knockback, range and pierce copied
      /// in. It fires only when reload has elapsed and the bow is shown; the bow is hidden either
      /// way.
      /// </summary>
      public void RightJoyUp(Vector2 aspd){
        if(rtimer>reloadmax && bow.activeSelf){
        this.arrow.transform.SetParent(null);
        bow.SetActive(false);
        arrowspd=aspd.normalized;
        arrow.GetComponent<Rigidbody2D>().velocity = (arrowspd*arrowspdmultiplier);
        this.arrow.transform.GetChild(0).gameObject.GetComponent<PolygonCollider2D>().enabled = true;
        arrow = Instantiate(arrowprefab,bow.transform,false);
        this.arrow.transform.GetChild(0).gameObject.GetComponent<arrow>().dmg = playerdmg;
        this.arrow.transform.GetChild(0).gameObject.GetComponent<arrow>().knockback=knockback;
        this.arrow.transform.GetChild(0).gameObject.GetComponent<arrow>().range =range;
        this.arrow.transform.GetChild(0).gameObject.GetComponent<arrow>().pierce =pierce;
        rtimer=0;
        }
        bow.SetActive(false);
    }
    void FixedUpdate()
    {
        orbital.transform.Rotate(Vector3.forward,Time.deltaTime*25f);
        // The camera's target is one third of the way from camnewpos to the player, at z minus 10:
        // camnewpos x 0 and player x 9 give x 3. It moves there at camspeed units per second.
        if(mainCamera.gameObject.transform.position.x != camnewpos.x + ((transform.position.x-camnewpos.x)/3) || 
        mainCamera.gameObject.transform.position.y != camnewpos.y + ((transform.position.y-camnewpos.y)/3))
        {
           float step = camspeed * Time.deltaTime;
           mainCamera.gameObject.transform.position = Vector3.MoveTowards(Camera.main.gameObject.transform.position,
           camnewpos + ((transform.position-camnewpos) /3) + (Vector3.forward * -10f), step);
        }

        leftJoystickInput = leftJoystick.GetInputDirection();
        rightJoystickInput = rightJoystick.GetInputDirection();
        float lx = leftJoystickInput.x;
        float ry = rightJoystickInput.y;

        // Vector3.Angle is unsigned, from 0 to 180, so the stick's y picks the sign: input (0,-1)
        // gives 90 degrees, set as minus 90.
        if(rightJoystickInput != Vector3.zero){
       
        if(ry>0){
            bow.transform.eulerAngles = new Vector3(0,0,(Vector3.Angle(rightJoystickInput,Vector3.right)));
        }
        else{
            bow.transform.eulerAngles = new Vector3(0,0,-(Vector3.Angle(rightJoystickInput,Vector3.right)));
        }
        
        // Holding the right stick fires on every physics step where rtimer is past reloadmax.
        // Doubleshot fires two arrows from the left and right points instead of one, both from the
        // first pool, so arrowcount advances twice.
        if(rtimer>reloadmax){
       
         if(!doubleshot){
         Shoot();
        }
        else if (doubleshot){
          LeftShoot();
          RightShoot();
        }
        shootaud.Play();
        rtimer=0;
        
        }
        }
        
         
        if(leftJoystickInput != Vector3.zero)
        {
            // A dash adds 15 units a second in the fixed direction on top of normal movement, and
            // only while the left stick is held.
            if(dash){
               rb.transform.Translate(dashvect * Time.fixedDeltaTime * 15);
            }
            
            rb.transform.Translate(leftJoystickInput.normalized * Time.fixedDeltaTime * movspd);
           
                // A stick x of exactly 0 counts as facing right.
                if(lx<0){
            band1.SetActive(true);
            band2.SetActive(true);
            band11.SetActive(false);
            band22.SetActive(false);
                }
                else
            {
                band11.SetActive(true);
                band22.SetActive(true);
                band1.SetActive(false);
                band2.SetActive(false);
            }
            
            // The moving flag is only ever set true here.
            MoveBool(true);
            
            
           
        }

    }
    /// <summary>
    /// Each arrow is destroyed and its cached references cleared; Unity's Destroy removes the
    /// objects at the end of the frame.
    /// </summary>
    public void DestroyBulletPool(){
        for (int i = 0; i < 50 ;i++){
             Destroy(arrowpool[i]);
            arrowscriptpool[i] = null;
            rigidbodyarrowpool[i] = null;
            collpool[i] =null;
        }
    }
        public void DestroyBulletPool2(){
        for (int i = 0; i < 50 ;i++){
             Destroy(arrowpool2[i]);
            arrowscriptpool2[i] = null;
            rigidbodyarrowpool2[i] = null;
            collpool2[i] =null;
        }
    }
    /// <summary>
    /// Builds 50 inactive arrows parented to the bow, each set up with the current stats. The arrow
    /// script and circle collider sit on the first child, the rigidbody on the root.
    /// </summary>
    public void SpawnBulletPool(){
        for (int i = 0; i < 50 ;i++){
        arrow = Instantiate(arrowprefab,bow.transform,false);
        arrow aws = arrow.transform.GetChild(0).gameObject.GetComponent<arrow>();
       aws.dmg = playerdmg;
       aws.knockback=knockback;
       aws.range =range;
       aws.pierce = pierce;
       aws.pierceghost = pierceghost;
       aws.splash = splash;
       if(mirrorshot){
           aws.mirror = mirrorshot;
           aws.mirrorrange = range;
       }
       aws.AudSet(arrowimpactaud);
       arrow.SetActive(false);
                arrowpool[i] = arrow;
                arrowscriptpool[i] =aws;
                rigidbodyarrowpool[i] = arrow.GetComponent<Rigidbody2D>();
                collpool[i] = arrow.transform.GetChild(0).gameObject.GetComponent<CircleCollider2D>();
                aws.parentobj = bow;
                aws.ps = GetComponent<playerscript>();
        }
    }
        public void SpawnBulletPool2(){
        for (int i = 0; i < 50 ;i++){
        arrow = Instantiate(arrowprefab,bow.transform,false);
        arrow aws = arrow.transform.GetChild(0).gameObject.GetComponent<arrow>();
       aws.dmg = playerdmg;
       aws.knockback=knockback;
       // This pool gets half the range and no splash; its damage is set in full here and halved
       // only later by StatReset2.
       aws.range =range/2f;
       aws.pierce = pierce;
       aws.pierceghost = pierceghost;
       if(mirrorshot){
           aws.mirror = mirrorshot;
           aws.mirrorrange = range/2f;
       }
        aws.AudSet(arrowimpactaud);
       arrow.SetActive(false);
                arrowpool2[i] = arrow;
                arrowscriptpool2[i] =aws;
                rigidbodyarrowpool2[i] = arrow.GetComponent<Rigidbody2D>();
                collpool2[i] = arrow.transform.GetChild(0).gameObject.GetComponent<CircleCollider2D>();
                aws.parentobj = bow;
                aws.ps = GetComponent<playerscript>();
        }
    }
     /// <summary>
     /// Mirror is only ever switched on, never off, so a pool that once had mirrorshot keeps it
     /// until rebuilt.
     /// </summary>
     public void StatReset(){
        for (int i = 0; i < 50 ;i++){
       arrowscriptpool[i].dmg = playerdmg;
       arrowscriptpool[i].knockback=knockback;
       arrowscriptpool[i].range =range;
       arrowscriptpool[i].pierce = pierce;
       arrowscriptpool[i].pierceghost =pierceghost;
       arrowscriptpool[i].splash = splash;
       if(mirrorshot){
           arrowscriptpool[i].mirror = mirrorshot;
           arrowscriptpool[i].mirrorrange = range;
       }
        }
    }
     public void StatReset2(){
        for (int i = 0; i < 50 ;i++){
       // Damage and range are halved for this pool: playerdmg 3 and range 4 give 1.5 and 2.
       arrowscriptpool2[i].dmg = playerdmg/2f;
       arrowscriptpool2[i].knockback=knockback;
       arrowscriptpool2[i].range = range/2f;
       arrowscriptpool2[i].pierce = pierce;
       arrowscriptpool2[i].pierceghost =pierceghost;
       if(mirrorshot){
           arrowscriptpool2[i].mirror = mirrorshot;
           arrowscriptpool2[i].mirrorrange = range/2f;
       }
        }
    }

    public void Shoot2(Vector3 pos , Vector2 spdvec2){
        arrowscriptpool2[arrowcount2].range = range/2f;
                if(mirrorshot){
           arrowscriptpool2[arrowcount2].mirror = mirrorshot;
           arrowscriptpool2[arrowcount2].mirrorrange = range/2f;
       }
        collpool2[arrowcount2].enabled = false;
        arrowpool2[arrowcount2].SetActive(true);
        arrowpool2[arrowcount2].transform.position = pos;
        arrowpool2[arrowcount2].transform.SetParent(null);
        arrowspd = spdvec2;
        // Vector2.Angle is unsigned, so the z rotation is made negative for downward shots: (1,-1)
        // gives minus 45 degrees.
        if(spdvec2.y<0){
            arrowpool2[arrowcount2].transform.eulerAngles = Vector3.back * Vector2.Angle(spdvec2,Vector2.right);
           
        }
        else{
            arrowpool2[arrowcount2].transform.eulerAngles = Vector3.forward * Vector2.Angle(spdvec2,Vector2.right);

        }

        // spdvec2 is not normalised, so its length scales the arrow's speed together with
        // arrowspdmultiplier.
        rigidbodyarrowpool2[arrowcount2].velocity = (arrowspd * arrowspdmultiplier);
        collpool2[arrowcount2].enabled = true;
        // After 50 shots the ring returns to slot 0, so the 51st shot reuses the first arrow even
        // if it is still in flight.
        arrowcount2++;
        if(arrowcount2 == 50){
            arrowcount2 = 0;
        }

    }
    public void Shoot()
    {
         arrowscriptpool[arrowcount].range = range;
                if(mirrorshot){
           arrowscriptpool[arrowcount].mirror = mirrorshot;
           arrowscriptpool[arrowcount].mirrorrange = range;
       }
        collpool[arrowcount].enabled = false;
        arrowpool[arrowcount].SetActive(true);
        arrowpool[arrowcount].transform.position = arrowpos.transform.position;
        arrowpool[arrowcount].transform.SetParent(null);
        // Direction comes from the normalised right stick, so speed equals arrowspdmultiplier
        // whatever the stick's tilt.
        arrowspd = new Vector2(rightJoystickInput.normalized.x,rightJoystickInput.normalized.y);
        rigidbodyarrowpool[arrowcount].velocity = (arrowspd*arrowspdmultiplier);
        collpool[arrowcount].enabled = true;
        arrowcount++;
        if(arrowcount == 50){
            arrowcount = 0;
        }

        
    }
    public void RightShoot()
    {
        arrowscriptpool[arrowcount].range = range;
                if(mirrorshot){
           arrowscriptpool[arrowcount].mirror = mirrorshot;
           arrowscriptpool[arrowcount].mirrorrange = range;
       }
        collpool[arrowcount].enabled = false;
        arrowpool[arrowcount].SetActive(true);
        arrowpool[arrowcount].transform.position = arrowposdright.transform.position;
        arrowpool[arrowcount].transform.SetParent(null);
        arrowspd = new Vector2(rightJoystickInput.normalized.x,rightJoystickInput.normalized.y);
        rigidbodyarrowpool[arrowcount].velocity = (arrowspd*arrowspdmultiplier);
        collpool[arrowcount].enabled = true;
        arrowcount++;
        if(arrowcount == 50){
            arrowcount = 0;
        }

        
    }
    public void LeftShoot()
    {
        arrowscriptpool[arrowcount].range = range;
                if(mirrorshot){
           arrowscriptpool[arrowcount].mirror = mirrorshot;
           arrowscriptpool[arrowcount].mirrorrange = range;
       }
        collpool[arrowcount].enabled = false;
        arrowpool[arrowcount].SetActive(true);
        arrowpool[arrowcount].transform.position = arrowposdleft.transform.position;
        arrowpool[arrowcount].transform.SetParent(null);
        arrowspd = new Vector2(rightJoystickInput.normalized.x,rightJoystickInput.normalized.y);
        rigidbodyarrowpool[arrowcount].velocity = (arrowspd*arrowspdmultiplier);
        collpool[arrowcount].enabled = true;
        arrowcount++;
        if(arrowcount == 50){
            arrowcount = 0;
        }
    }
    public void MoveBool(bool movingbool){
        anim.SetBool("moving",movingbool);
    }
    void Update()
    {
         // The power text is cleared 3 seconds after it appears; the timer runs only while the
         // text is non-empty.
         if(powertxt.text != string.Empty)
        {
           
           ptxttimer+=Time.deltaTime;
           if(ptxttimer>3f){
               ptxttimer = 0;
           powertxt.text = string.Empty;
           }
           }
        
        // HUD text is rewritten only when the number it shows has changed.
        if(cointxt.text != "x"+coins.ToString()){
            cointxt.text = "x"+coins.ToString();
        }
        if(keytxt.text != "x"+keys.ToString()){
            keytxt.text = "x"+keys.ToString();
        }
       // The invincibility timer counts up to its max; the sprite tint is put back once it reaches
       // max.
       if(invincibletimer<invincibletimermax){
       invincibletimer+=Time.deltaTime;
       }
       if(invincibletimer>=invincibletimermax  && playersprite[0].color != normcolor){
           for(int i = 0;i<playersprite.Length;i++){
            playersprite[i].color = normcolor;
        }
       }
        // rtimer stops counting just past reloadmax; firing needs it strictly above reloadmax and
        // resets it to 0.
        if(rtimer<=reloadmax){
        rtimer+=Time.deltaTime;}
    }
    public void Jump()
    {
        // Moves the body by the spd offset from its current position in a single MovePosition
        // call.
        rb.MovePosition(new Vector2(gameObject.transform.position.x,gameObject.transform.position.y)+spd);
    }
    void OnCollisionExit2D(Collision2D coll) {
    }

    void OnCollisionStay2D(Collision2D coll) {
         }
    void OnCollisionEnter2D(Collision2D coll) {
         // Hitting a crate, wall or room wall ends the dash's extra movement early; the invoked
         // DashDone still runs afterwards and ends the invulnerability.
         if(dash){
            if (coll.gameObject.tag == "crate")
        {
           dash =false;
        }
        else if (coll.gameObject.tag == "wall")
        {
           dash =false;
        }
        else if (coll.gameObject.tag == "roomwall")
        {
           dash =false;
        }
         }
        
    }

}
