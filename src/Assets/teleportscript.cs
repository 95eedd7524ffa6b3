using UnityEngine;

public class teleportscript : MonoBehaviour
{
    public int teleporttype;
    GameObject player;
    // Use this for initialization
    void Start()
    {
        // The player is cached once at Start.
        player = GameObject.FindGameObjectWithTag("2dplayer");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D collision){
        if (collision.gameObject.tag == "2dplayer"){
            // Type 1 sends the player to TPPoint2 and type 2 to TPPoint1. Other types do nothing,
            // and so does a missing target tag.
            if (teleporttype == 1 && GameObject.FindGameObjectWithTag("TPPoint2") != null){ //Where 1 is exit, because you spawn at enter first.
                player.transform.position = GameObject.FindGameObjectWithTag("TPPoint2").transform.position;
            }
            if (teleporttype == 2 && GameObject.FindGameObjectWithTag("TPPoint1") != null){ //Where 2 is enter, as that is the spawn place.
                player.transform.position = GameObject.FindGameObjectWithTag("TPPoint1").transform.position;
            }
        }
    }
}
