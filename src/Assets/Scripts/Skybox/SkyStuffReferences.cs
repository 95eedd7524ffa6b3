using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references to the six wall objects of the skybox.
/// </summary>
public class SkyStuffReferences : MonoBehaviour
{
    public GameObject WallBottom;
    public GameObject WallTop;
    public GameObject WallLeft;
    public GameObject WallRight;
    public GameObject WallForward;
    public GameObject WallBack;
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
