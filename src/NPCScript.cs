/*
 * Moves an NPC along a surface under the scene manager's gravity, wandering near a patrol position
 * and walking back when it strays too far. Each Update works out a direction code from the
 * distance to that position. It then flips and animates the sprite and moves the object according
 * to that code. A separate timer teleports the NPC home if it stays outside the outer range too
 * long.
 */
using UnityEngine;

public class NPCScript : MonoBehaviour
{
    [SerializeField]
    float speed = 10000.0f;

    [SerializeField]
    float PatrolRangeOuter = 500;

    [SerializeField]
    float PatrolRangeInner = 100;

    [SerializeField]
    float patrolresettimer = 10;


    /// <summary>
    /// When set, its position is read every frame as the patrol position; otherwise the position
    /// the NPC had at Start is used.
    /// </summary>
    public GameObject PatrolPoint;

    [SerializeField]
    Vector3 patrolpos;

    [SerializeField]
    GameObject Animation;

    GameObject MainSceneManager;

    Vector3 disptopatrolpos;

    /// <summary>
    /// Direction code: -1 idle, 0 left along local x, 1 right along local x, 2 straight toward the
    /// patrol position in world space.
    /// </summary>
    [SerializeField]
    int movedir;

    [SerializeField]
    float PatrolTimer;

    [SerializeField]
    bool DoPatrol = false;

    [SerializeField]
    float PatrolRandFloat;

    [SerializeField]
    bool IsInPatrolPointRange;

    [SerializeField]
    bool IsOnWayBackToPatrolRange;

    // Start is called before the first frame update
    void Start()
    {
        MainSceneManager = GameObject.FindGameObjectWithTag("MainSceneManager");

        if(PatrolPoint == null)
        {
            patrolpos = this.transform.position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Gravity
        transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position) * 10.0f;
        // transform.up follows the gravity vector, so the local x axis used by directions 0 and 1
        // stays perpendicular to it; the force pushes opposite to that vector.
        GetComponent<Rigidbody2D>().AddForce(-MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position) * 100.0f);

        // Direction 2 leaves the sprite facing whichever way it last faced.
        if(movedir == 0)
        {
            Animation.transform.localScale = new Vector3(1, 1, 1);
        }
        else if(movedir == 1)
        {
            Animation.transform.localScale = new Vector3(-1, 1, 1);
        }

        if(movedir != -1)
        {
            Animation.GetComponent<SpriteAnimator>().IsPlay = true;
        }
        else
        {
            Animation.GetComponent<SpriteAnimator>().IsPlay = false;
        }

        if(PatrolPoint != null)
        {
            patrolpos = PatrolPoint.transform.position;
        }

        disptopatrolpos = patrolpos - transform.position;

        // Outside the outer range the patrol timer is re-randomised every frame and the reset
        // timer counts down; back inside, the reset timer returns to 10 seconds.
        if(disptopatrolpos.magnitude > PatrolRangeOuter)
        {
            PatrolTimer = Random.Range(1.0f, 4.0f);

            IsInPatrolPointRange = false;
            patrolresettimer -= Time.deltaTime;

        }
        else
        {
            patrolresettimer = 10.0f;

            IsInPatrolPointRange = true;
            PatrolTimer -= Time.deltaTime;

            // Every 1 to 4 seconds the NPC toggles between walking and standing and draws a fresh
            // random value: above 50 later means right, otherwise left.
            if (PatrolTimer <= 0)
            {
                PatrolTimer = Random.Range(1.0f, 4.0f);
                DoPatrol = !DoPatrol;
                PatrolRandFloat = Random.Range(0.0f, 100.0f);
            }
        }

        // The two ranges form a band. With the defaults, an NPC that gets more than 500 units away
        // keeps heading back until it is within 100 units. Between 100 and 500 the flag keeps its
        // previous value.
        if(disptopatrolpos.magnitude > PatrolRangeInner)
        {

            if (!IsInPatrolPointRange)
            {
                IsOnWayBackToPatrolRange = true;
            }
        }
        else
        {
            IsOnWayBackToPatrolRange = false;
        }


        if(IsOnWayBackToPatrolRange)
        {
            movedir = 2;
        }
        else if (DoPatrol)
        {
            // movementcode down the bottom

            if (IsInPatrolPointRange)
            {
                if (PatrolRandFloat > 50)
                {
                    movedir = 1;
                }
                else
                {
                    movedir = 0;
                }
            }
        }
        else
        {
            movedir = -1;
        }

        if (movedir == 2)
        {
            this.GetComponent<Transform>().Translate(disptopatrolpos.normalized * speed * Time.deltaTime, Space.World);
        }
        if (movedir == 1)
        {
            this.GetComponent<Transform>().Translate(new Vector3(speed * Time.deltaTime, 0, 0), Space.Self);
        }
        if (movedir == 0)
        {
            this.GetComponent<Transform>().Translate(new Vector3(-speed * Time.deltaTime, 0, 0), Space.Self);
        }

        // After 10 seconds outside the outer range the NPC snaps to the patrol position; the next
        // frame finds it at distance 0 and resets the timer.
        if (patrolresettimer <= 0.0f)
        {
            transform.position = patrolpos;
        }
    }
}
