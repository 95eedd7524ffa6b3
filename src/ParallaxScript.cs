using UnityEngine;

public class ParallaxScript : MonoBehaviour
{
    GameObject player;

    [SerializeField]
    float amount;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("2dplayer");
    }

    // Update is called once per frame
    void Update()
    {
        Quaternion Temp = new Quaternion();
        // eulerAngles.z is in 0 to 360 and is scaled down by amount. For example, 90 with amount 3
        // gives 30.
        float adder = player.transform.rotation.eulerAngles.z / amount;

        // Out-of-range results wrap: below 0 becomes 365 and above 365 becomes 0.
        if (adder < 0)
        {
            adder = 365.0f;
        }

        if (adder > 365.0f)
        {
            adder = 0.0f;
        }

        Temp = Quaternion.Euler(player.transform.rotation.eulerAngles.x, player.transform.rotation.eulerAngles.y, adder);

        transform.rotation = Temp;
    }
}
