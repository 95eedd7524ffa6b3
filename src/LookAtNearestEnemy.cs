/*
 * Turns a turret toward the nearest object tagged EnemyTag and fires bullets at it while its
 * AutomationModuleScript is maintained and has metal. The barrel points along -transform.right:
 * Update eases right toward the direction away from the target, and ShootBullet spawns and
 * launches bullets along -right. The target is refreshed by DoLookAtNearestEnemy only on firing
 * cycles.
 */
using UnityEngine;

public class LookAtNearestEnemy : MonoBehaviour
{
    private GameObject[] AllEnemyTags;
    [SerializeField]
    private GameObject ThisModule;
    private GameObject NearestTag;
    [SerializeField]
    private GameObject BulletTemplate;

    [SerializeField]
    private float cycletimer = 0.5f;

    [SerializeField]
    private float bulletmetalcost = 0.1f;

    void Start()
    {
        transform.forward = transform.right;
    }
    /// <summary>
    /// A linear scan keeps the closest enemy. Enemies 1,000,000 units or more away are never
    /// chosen, and with no enemies the previous NearestTag is kept.
    /// </summary>
    void DoLookAtNearestEnemy()
    {
        //finding the closest enemy.

        AllEnemyTags = GameObject.FindGameObjectsWithTag("EnemyTag");

        if (AllEnemyTags.Length != 0)
        {

        float ClosestDist = 1000000;

        Vector3 dist;

        for (int i = 0; i < AllEnemyTags.Length; i++)
        {
            dist = transform.position - AllEnemyTags[i].gameObject.transform.position;
            if (dist.magnitude < ClosestDist)
            {
                ClosestDist = dist.magnitude;
                NearestTag = AllEnemyTags[i].gameObject;
            }
        }

            Vector3 targetposition = new Vector3(NearestTag.transform.position.x,
                                           NearestTag.transform.position.y, 
                                            transform.position.z);
        }
    }


    public void ShootBullet()
    {
        GameObject Bullet;

        Bullet = Instantiate(BulletTemplate, transform.position + transform.right * -20, Quaternion.identity);

        Bullet.GetComponent<Rigidbody2D>().velocity = transform.right * -800;
    }

    // Update is called once per frame
    void Update()
    {
        if (NearestTag != null)
        {
            Debug.DrawLine(transform.position, NearestTag.transform.position, Color.red);
            Vector3 TargetDir = transform.position - NearestTag.transform.position;

            // Moves right 10% of the way toward the away-from-target direction each frame, so the
            // turn rate is per frame, not per second.
            Vector3 nv = Vector3.Lerp(transform.right, TargetDir.normalized, 0.1f);


            if (ThisModule.GetComponent<AutomationModuleScript>().IsMaintained == true)
            {
                transform.right = nv;
            }
        }
        

        cycletimer -= Time.deltaTime;

        // The timer starts at 0.5 s and resets to 0.02 s only when a cycle runs. While metal is
        // short or the module is unmaintained, the timer stays expired and no rescan happens.
        if (cycletimer <= 0 && ThisModule.GetComponent<AutomationModuleScript>().ThisMachineResources.MetalStorage.GetValue() >= bulletmetalcost && ThisModule.GetComponent<AutomationModuleScript>().IsMaintained == true)
        {
            if (NearestTag != null)
            {
                if ((transform.position - NearestTag.transform.position).magnitude  < 800)
                {
                    // Called first with false and then with true, and the bullet fires only when
                    // the first call succeeds. Targets must be within 800 units.
                    if (ThisModule.GetComponent<AutomationModuleScript>().ThisMachineResources.MetalStorage.TryRemoveValue(bulletmetalcost, false))
                    {
                        ThisModule.GetComponent<AutomationModuleScript>().ThisMachineResources.MetalStorage.TryRemoveValue(bulletmetalcost, true);
                        ShootBullet();
                    }
                }
            }
            DoLookAtNearestEnemy();
            cycletimer = 0.02f;
        }
    }
}
