/*
 * Drives an orthographic camera that follows the object tagged "2dplayer", copies its rotation and
 * takes zoom from the scroll wheel while the player is not in build mode. The scene manager's
 * PlayerInsideShip flag picks one of two zoom profiles, applied once per switch through the two
 * one-time flags. The same flag also decides whether the position eases toward the player or snaps
 * to it. Every frame it publishes shader globals, and OnRenderImage can run the frame through mat
 * for a heat-distortion look.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamFollowPlayerScript : MonoBehaviour
{
    private float minzoom = 60;
    private float maxzoom = 500;
    private float currzoom = 80;
    private float lerpvalue = 0.1f;
    [SerializeField] private float ScrollSensitivity = 10;


    private GameObject player;

    /// <summary>
    /// Each flag stays true while its mode's defaults are already applied. Entering the other mode
    /// clears it, so the defaults apply again on the next switch.
    /// </summary>
    private bool OneTimeChangeToShip;
    private bool OneTimeChangeToSurface;

    private GameObject MainSceneManager;


    //HEATEFFECTCAMSTUFF/////////////////////////////////////

    public bool IsHeatEffectShader;
    [SerializeField] private Color TheColor;

    [SerializeField] private Vector4 MultValue = new Vector4(0, 0, 0, 1);

    [Header("Shader Stuff")]
    [SerializeField] private Texture NoiseTexture;
    [SerializeField] private Texture RadialTexture;

    [SerializeField] private float DistortStrength = 1f;
    [SerializeField] private float DistortSpeed = 1f;

    [SerializeField] private float SineScale = 0.01f;
    [SerializeField] private float SineSpeed = 20f;


    public Material mat;




    void Start()
    {
        MainSceneManager = GameObject.FindGameObjectWithTag("MainSceneManager");

        player = GameObject.FindGameObjectWithTag("2dplayer");
    }

    void Update()
    {
        if (player.GetComponent<PlayerControl2d>().IsBuildMode == false)
        {
            float ScrollWheelStuff = Input.GetAxis("Mouse ScrollWheel");

            // Scrolling up shrinks the orthographic size, which zooms in, and scrolling down
            // widens it.
            if (ScrollWheelStuff > 0)
            {
                currzoom -= ScrollSensitivity;
            }
            else if (ScrollWheelStuff < 0)
            {
                currzoom += ScrollSensitivity;
            }
        }


        if (MainSceneManager.GetComponent<MainSceneManager>().PlayerInsideShip == false)
        {
            OneTimeChangeToShip = false;

            if (OneTimeChangeToSurface == false)
            {
                maxzoom = 500;
                ScrollSensitivity = 20f;
                
                // Setting currzoom here throws away whatever zoom the player had scrolled to
                // before the switch.
                currzoom = 180;

                OneTimeChangeToSurface = true;
            }
        }
        else
        {
            OneTimeChangeToSurface = false;

            if (OneTimeChangeToShip == false)
            {
                maxzoom = 20000;
                ScrollSensitivity = 500f;

                currzoom = 5000;

                OneTimeChangeToShip = true;
            }
        }




        // The clamp runs after the mode switch, so a new maxzoom applies at once. For example, on
        // the surface a zoom of 70 minus a step of 20 gives 50, which is raised to 60.
        if (currzoom <= minzoom)
        {
            currzoom = minzoom;
        }

        if (currzoom >= maxzoom)
        {
            currzoom = maxzoom;
        }

        GetComponent<Camera>().orthographicSize = currzoom;


        // Only x and y follow the player; the depth stays fixed at -40.
        Vector3 NewCameraPos = new Vector3(player.transform.position.x, player.transform.position.y, -40);

        if (MainSceneManager.GetComponent<MainSceneManager>().PlayerInsideShip == false)
        {
            // Moves 10% of the remaining distance each frame, so how fast the camera catches up
            // depends on frame rate.
            transform.position = Vector3.Lerp(transform.position, NewCameraPos, lerpvalue);
        }
        else
        {
            transform.position = NewCameraPos;
        }

        transform.rotation = player.transform.rotation;



        //SHADERSTUFF-
        Shader.SetGlobalVector("_MultValue", MultValue);

        // These global names must match the properties the heat shader reads. Setting them every
        // frame lets inspector edits take effect while running.
        Shader.SetGlobalColor("TheColor", TheColor);

        Shader.SetGlobalTexture("Noise", NoiseTexture);
        Shader.SetGlobalTexture("Strength Filter", RadialTexture);

        Shader.SetGlobalFloat("Distort Strength", DistortStrength);
        Shader.SetGlobalFloat("Distort Speed", DistortSpeed);

        Shader.SetGlobalFloat("SineScale", SineScale);
        Shader.SetGlobalFloat("SineSpeed", SineSpeed);
        
    }


    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (IsHeatEffectShader)
        {
            // With the effect on, mat processes the whole frame; otherwise the image is copied
            // through unchanged.
            Graphics.Blit(source, destination, mat);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }
}
