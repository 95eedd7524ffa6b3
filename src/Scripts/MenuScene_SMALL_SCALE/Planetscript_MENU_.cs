/*
 * Gives a menu planet its object's name and random metals, temperature and atmosphere when it
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Planetscript_MENU_ : MonoBehaviour
{
    public string planetname;
    int metals = 5;
    float Temperature = 5;
    float Atmosphere = 5;

    public void SetRandomAttributes()
    {
        // Integer Range excludes the max, so metals runs 0 to 9, and Temperature and Atmosphere
        // take whole values from -50 to 49.
        metals = Random.Range(0, 10);
        Temperature = Random.Range(-50, 50);
        Atmosphere = Random.Range(-50, 50);
    }


    // Start is called before the first frame update
    void Start()
    {
        planetname = gameObject.name;
        SetRandomAttributes();
    }
}
