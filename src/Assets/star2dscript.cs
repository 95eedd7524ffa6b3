using UnityEngine;

public class star2dscript : MonoBehaviour
{

    public GameObject cam;
    public GameObject[] VisualPlanets;
    public float Size = 1;
    // Use this for initialization
    void Start()
    {
    }

    public void SetStarVariables(Color TheColour, float s){ //function used to set the variables of the star in question.
        Size = s;
        // Alpha is forced to 1, whatever colour is passed in.
        Color newcol = new Color(TheColour.r, TheColour.g, TheColour.b, 1);
        this.GetComponent<ParticleSystem>().startColor = newcol;
        GetComponent<SpriteRenderer>().color = newcol;
    }


    // Update is called once per frame
    void LateUpdate()
    {
        // Runs in LateUpdate so it follows the camera after the camera has moved, and sits far
        // back at z 20000.
        Vector3 newpos = new Vector3(cam.transform.position.x, cam.transform.position.y,20000);
        transform.position = newpos;
        float DefCamSize = cam.GetComponent<Camera>().orthographicSize;
        // Scales with the camera zoom. For example, Size 1 and orthographic size 100 give a scale
        // of 5.
        float newsize = DefCamSize * Size/20;
        transform.localScale = new Vector3(newsize, newsize,1);
    }
}
