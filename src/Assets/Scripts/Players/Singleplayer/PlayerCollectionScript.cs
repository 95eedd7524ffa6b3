using UnityEngine;

/// <summary>
/// Holds scene references to the player object and its skybox cameras.
/// </summary>
public class PlayerCollectionScript : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject player;
    public GameObject SkyboxCameras;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
