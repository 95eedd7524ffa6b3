using UnityEngine;

/// <summary>
/// Each frame, finds the planet pulling hardest (G * mass / distance²), pulls toward it and turns
/// the object's up axis away from it.
/// </summary>
public class Lookat : MonoBehaviour
{
    public float gravitational_constant = 1;
    public float playerrotate;
    public GameObject strongestplanet;
    public float distancetostrongestplanet;

    // Update is called once per frame
    void Update()
    {
        float strongestpull = 0;
        strongestplanet = null;
        foreach (GameObject planet in GameObject.FindGameObjectsWithTag("planet"))
        {
            // Planets without a Rigidbody are ignored.
            if (planet.GetComponent<Rigidbody>() != null)
            {
                float distance = (planet.transform.position - transform.position).magnitude;
                // Example: mass 100 at distance 10 with G 1 gives a pull of 1. A distance of 0
                // makes the pull infinite.
                float pull = gravitational_constant * planet.GetComponent<Rigidbody>().mass / (distance * distance);
                // The comparison is strict and the pull starts at 0, so the first planet wins a
                // tie and a zero pull is never chosen.
                if (pull > strongestpull)
                {
                    strongestpull = pull;
                    strongestplanet = planet;
                    distancetostrongestplanet = distance;
                }
            }
        }

        if (strongestplanet)
        {
            Vector3 awayfromplanet = (transform.position - strongestplanet.transform.position).normalized;
            // the pull over this frame's time, as an impulse: the same in a second whatever the frame rate
            GetComponent<Rigidbody>().AddForce(-awayfromplanet * strongestpull * GetComponent<Rigidbody>().mass * Time.deltaTime, ForceMode.Impulse);
            // Premultiplying applies the correction in world space, turning up onto the away
            // direction while keeping the heading.
            transform.rotation = Quaternion.FromToRotation(transform.up, awayfromplanet) * transform.rotation;
        }

        // playerrotate is added in degrees each frame around the object's own up axis.
        transform.Rotate(Vector3.up, playerrotate);
    }
}
