using UnityEngine;
using UnityEngine.UI;

public class IsDebugModeImageScript : MonoBehaviour
{
    private GameObject GlobalManager;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Searches for the tagged manager every frame until found; colouring starts the frame
        // after.
        if (GlobalManager == null)
        {
            GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        }
        else
        {
            // Green while debug mode is on, red otherwise.
            if (GlobalManager.GetComponent<GlobalManager>().IsDebugMode)
            {
                GetComponent<RawImage>().color = Color.green;
            }
            else
            {
                GetComponent<RawImage>().color = Color.red;
            }
        }
    }
}
