/*
 * When a collider tagged "2dplayer" enters its trigger, it gives XPAmount and GoldAmount to that
 * object's PlayerControl2d and destroys itself.
 */
using UnityEngine;

public class SimpleCollectableScript : MonoBehaviour
{
    public float XPAmount;
    public int GoldAmount;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "2dplayer")
        {
            collision.gameObject.GetComponent<PlayerControl2d>().AddXPAndGold(XPAmount, GoldAmount);
            Destroy(gameObject);
        }
    }
}
