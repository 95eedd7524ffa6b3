/*
 * Holds a single inspector-assigned reference, TheDroneObject, and has no behaviour.
 */
using UnityEngine;

public class DroneReferenceScript : MonoBehaviour
{
    public GameObject TheDroneObject;
}
