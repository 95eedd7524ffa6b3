/*
 * Each frame, moves this camera over the planet nearest the player. It takes that planet's x and y
 * and uses a fixed z of -815, but only when the scene manager was found by tag in Start.
 */
using UnityEngine;

public class MinimapCamScript : MonoBehaviour
{
    GameObject MainSceneManager;
    GameObject player;


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("2dplayer");
        MainSceneManager = GameObject.FindGameObjectWithTag("MainSceneManager");
    }

    // Update is called once per frame
    void Update()
    {        
        if (MainSceneManager != null)
        {
            Vector3 minimappos = new Vector3(MainSceneManager.GetComponent<MainSceneManager>().GetNearestPlanet(player.transform.position).transform.position.x, MainSceneManager.GetComponent<MainSceneManager>().GetNearestPlanet(player.transform.position).transform.position.y, -815);
            transform.position = minimappos;
        }
    }
}
