/*
 * Pressing M swaps between the galaxy map camera and the solar system camera, and a label is
 * rewritten every frame to name the current view. The solar system camera script reads ismapcam to
 * decide whether its controls run.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleMapViews_SINGLE_ : MonoBehaviour
{
    public bool ismapcam = true;

    public GameObject mapcam;
    public GameObject solarsystemcam;
    public GameObject skyboxcameras;
    public Text CurrentViewText;
    // Start is called before the first frame update
    void Start()
    {
        mapcam.SetActive(ismapcam);
        solarsystemcam.SetActive(!ismapcam);
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.M))
        {
            // This runs before ismapcam flips.
            skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().CallUpdateSkybox();
            ismapcam = !ismapcam;
            mapcam.SetActive(ismapcam);
            solarsystemcam.SetActive(!ismapcam);
        }
        if(ismapcam)
        {
            CurrentViewText.text = "Current View: Galaxy Map";
        }
        else
        {
            CurrentViewText.text = "Current View: Solar System Map";
        }
    }
}
