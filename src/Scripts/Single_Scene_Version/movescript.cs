/*
 * Moves a Rigidbody player from keyboard and mouse input and offers a one-key jump to circular
 * orbit speed around the planet that Lookat reports as strongest. Each Update refreshes scene
 * lookups, computes that orbit speed, runs PlayerInputs, then activates StarParent.
 */
using UnityEngine;

public class movescript : MonoBehaviour
{
    private float horizontalaxis;
    private float verticalaxis;

    private float mousex;
    private float mousey;

    private float forceneededtoorbit;

    public GameObject cam;
    
    public bool CanMoveBool;

    GameObject GalaxyMapCam;

    // Start is called before the first frame update
    void Start()
    {
    }

    GameObject StarParent;

    public GameObject ThisPlayerCollection;

    GameObject[] skyboxcameras;
    GameObject LocalSkyboxCameras;

    public void PlayerInputs()
    {
        if (CanMoveBool)
        {
            mousex = Input.GetAxis("Mouse X");
            mousey = Input.GetAxis("Mouse Y");
            verticalaxis = Input.GetAxis("Vertical");
            horizontalaxis = Input.GetAxis("Horizontal");

            // Forces scale with Time.deltaTime times 1000, so a full axis press at 60 fps adds
            // roughly 16.7 units of force per frame.
            GetComponent<Rigidbody>().AddForce(gameObject.transform.forward * Time.deltaTime * verticalaxis * 1000);
            GetComponent<Rigidbody>().AddForce(gameObject.transform.right * Time.deltaTime * horizontalaxis * 1000);
            cam.GetComponent<Transform>().Rotate(new Vector3(-(mousey * Time.deltaTime * 1000), 0, 0));

            GetComponent<Lookat>().playerrotate = (mousex * Time.deltaTime * 1000);

            if (Input.GetKeyDown(KeyCode.Space))
            {
                GetComponent<Rigidbody>().AddForce(gameObject.transform.up * 400);
            }

            if (Input.GetKeyDown(KeyCode.O))
            {
                // Sets velocity outright along the facing direction, discarding current motion.
                GetComponent<Rigidbody>().velocity = GetComponent<Transform>().forward.normalized * forceneededtoorbit;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        skyboxcameras = GameObject.FindGameObjectsWithTag("SkyboxCameras");
        if (skyboxcameras != null)
        {
            foreach (GameObject g in skyboxcameras)
            {
                LocalSkyboxCameras = g;
            }

        }
        // StarParent is looked up by name only until it is found.
        if (!StarParent)
        {
            StarParent = GameObject.Find("StarParent");
        }

        if (GetComponent<Lookat>().strongestplanet)
        {
            // Circular orbit speed sqrt(G·M/r): with G 1, mass 100 and distance 25, this gives
            // sqrt(4) = 2.
            forceneededtoorbit = Mathf.Sqrt(GetComponent<Lookat>().gravitational_constant * GetComponent<Lookat>().strongestplanet.GetComponent<Rigidbody>().mass / GetComponent<Lookat>().distancetostrongestplanet);
        }
        else
        {
            forceneededtoorbit = 0;
        }
        PlayerInputs();
        


        // Relies on an object named StarParent existing, which the galaxy spawners create.
        StarParent.SetActive(true);

    }
}
