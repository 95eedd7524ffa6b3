/*
 * Plays a sprite animation by advancing through frameArray on a timer and writing the current
 * frame to the SpriteRenderer every Update. When the last frame passes, it flags the end, then may
 * deactivate or destroy the object; a type 1 explosion first asks the MainSceneManager to spawn an
 * explosion. Start randomises the frame, size and colour for some UniqueType values. It can also
 * pull the object along the manager's gravity vector until it lands on a FloorSquare. Type 3 keeps
 * the sprite at its starting distance from the origin and drifts it sideways.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpriteAnimator : MonoBehaviour {
    /// <summary>
    /// When false, Update still shows frameArray[currentFrame] each frame, so the animation holds
    /// on a fixed frame.
    /// </summary>
    public bool IsPlay = true;
    [SerializeField] Sprite[] frameArray;
    public int currentFrame;
    float timer;
    public float TimePerFrame;
    /// <summary>
    /// Set true when the animation wraps and cleared only by ResetAnimation.
    /// </summary>
    public bool IsAtEndAnimation;
    public bool IsSetInactiveAfterAnimation;
    public bool DestroyAfterAnimation;
    [SerializeField] private float gravityforce;
    public int UniqueType; //Type 0 is a normal sprite animation. Type 1 is a explosion animation.
    public int cloudspeed;
    [SerializeField] private bool IsSetRandomColour;
    GameObject MainSceneManager;
    public bool IsAffectedByGravity;
    /// <summary>
    /// The distance from the world origin, recorded in Start. Type 3 clamps its position back to
    /// this radius.
    /// </summary>
    public float CloudOriginalDispMagnitude;
    /// <summary>
    /// A one-shot request: Update picks a random frame once and then clears the flag.
    /// </summary>
    public bool IsSetRandomFrame;
    [Header("ExplosionInformation")]
    public float PhysicalDamage, PoisonDamage, IceDamage, FireDamage, LightningDamage, DamageRadius;
    public void SetColour(Color colour){
        this.GetComponent<SpriteRenderer>().color = colour;
        return;
    } //function used to set the colour of the sprite itself.
    void SetRandomColour(){
        this.GetComponent<SpriteRenderer>().color = new Color(Random.Range(0f,1f),Random.Range(0f,1f),Random.Range(0f,1f));
    }
    public void SetRandomCurrentFrame(){
        // The integer Random.Range excludes its upper bound, so the result is a valid index from 0
        // to Length-1.
        currentFrame = Random.Range(0, frameArray.Length);
    }
    // Use this for initialization
    void Start () {
        CloudOriginalDispMagnitude = transform.position.magnitude;
        MainSceneManager = GameObject.FindGameObjectWithTag("MainSceneManager");

        if (UniqueType == 2 || UniqueType == 3){ //Types for stars and clouds.
            SetRandomCurrentFrame();

            // The integer range gives 50 to 69, and the same value is used for x and y, so the
            // sprite keeps its aspect.
            int RandomSize = Random.Range(50, 70);
            transform.localScale = new Vector3(RandomSize, RandomSize, 1);
        }

        if (UniqueType == 4){
            SetRandomCurrentFrame();
        }

        if (IsSetRandomColour){
            SetRandomColour();
        }
    }
    public void ResetAnimation(){ //function to reset animation back to default.
        // Clearing the timer and end flag lets a reused object play again from frame 0, as
        // WeaponScript2d does before reactivating the whoosh.
        timer = 0;
        currentFrame = 0;
        IsAtEndAnimation = false;
    }

    // Update is called once per frame
    void Update () {
        if (IsSetRandomFrame){
            SetRandomCurrentFrame();
            IsSetRandomFrame = false;
        }
        if (IsPlay){
            timer+=Time.deltaTime;
            // The timer is zeroed rather than reduced, so leftover time is dropped and at most one
            // frame advances per Update. With TimePerFrame 0.1 and deltaTime 0.016, the frame
            // steps on every 7th Update (0.112).
            if (timer >= TimePerFrame){
                timer = 0;
                currentFrame+=1;
                if (currentFrame >= frameArray.Length){
                    IsAtEndAnimation = true;
                    if (IsSetInactiveAfterAnimation == true){
                        gameObject.SetActive(false);
                    }
                    if (DestroyAfterAnimation == true){
                        // With DestroyAfterAnimation set, only types 0 and 1 are destroyed; other
                        // types just wrap to frame 0.
                        if (UniqueType == 0){
                            Destroy(gameObject);
                        }

                        if (UniqueType == 1){
                            MainSceneManager.GetComponent<MainSceneManager>().SpawnExplosion(Color.red, 500, transform.position, PhysicalDamage, PoisonDamage, IceDamage, FireDamage, LightningDamage, DamageRadius);
                            
                            Destroy(gameObject);
                        }
                    }
                    // Destroy takes effect at the end of the frame, so this wrap and the sprite
                    // write below still run on a destroyed object.
                    currentFrame = 0;
                }
                gameObject.GetComponent<SpriteRenderer>().sprite = frameArray[currentFrame];
            }
        }
        else{
            gameObject.GetComponent<SpriteRenderer>().sprite = frameArray[currentFrame];
        }
        if (IsAffectedByGravity){
            // Facing along the gravity vector first makes -transform.up point toward the gravity
            // source. The force is then applied along that direction.
            transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position);
            GetComponent<Rigidbody2D>().AddForce(-transform.up.normalized * gravityforce);
        }
        if (UniqueType == 3){
            if (MainSceneManager != null ){
                if (MainSceneManager.GetComponent<MainSceneManager>().CurrPlanetController != null){
                    if (transform.position.magnitude != CloudOriginalDispMagnitude){
                        // Keeps the direction from the origin and rescales it to the recorded
                        // radius, so the cloud stays on its circle.
                        transform.position = transform.position.normalized *  CloudOriginalDispMagnitude;
                    }
                    // The cloud is hidden when the current planet's habitability square is 7, 8 or
                    // 9, and shown for any other value.
                    if (MainSceneManager.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 7 || MainSceneManager.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 8 || MainSceneManager.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 9){
                        gameObject.SetActive(false);
                    }
                    else{
                        gameObject.SetActive(true);
                    }
                    transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position);
                    // Speeds of -1, 0 or 1 are rerolled to a value from -30 to 29. A small reroll
                    // is retried on the next Update.
                    if (Mathf.Abs(cloudspeed) < 2){
                        cloudspeed = Random.Range(-30, 30);
                    }
                    // When the sprite is turned exactly 180 degrees, its local x axis is reversed,
                    // so the speed is negated.
                    if (transform.rotation.eulerAngles.z == 180){
                        GetComponent<Transform>().Translate(new Vector3(-cloudspeed*Time.deltaTime, 0,0),Space.Self);       
                    }else{
                        GetComponent<Transform>().Translate(new Vector3(cloudspeed*Time.deltaTime, 0,0),Space.Self);
                    }
                }
            }
            else{
                // Type 3 keeps looking up the manager each Update until it is found.
                MainSceneManager = GameObject.FindGameObjectWithTag("MainSceneManager");
            }
        }
    }

    void OnCollisionEnter2D (Collision2D collision){
        if (collision.gameObject.tag == "FloorSquare"){
            // The gravity check makes only the first floor contact count. Landing freezes the
            // body, aligns up with the contact normal and turns the collider into a trigger.
            if (IsAffectedByGravity){
                IsAffectedByGravity = false;
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                transform.up = collision.GetContact(0).normal;
                GetComponent<BoxCollider2D>().isTrigger = true;
                if (UniqueType == 2 || UniqueType == 3){
                    // Stars and clouds lose their physics components and this animator, leaving a
                    // static sprite on the frame it showed at landing.
                    Destroy(GetComponent<BoxCollider2D>());
                    Destroy(GetComponent<Rigidbody2D>());
                    Destroy(GetComponent<SpriteAnimator>());    
                }
            }
        }
    }
}
