/*
 * Stores a planet ID on an object, starting at -1.
 */
using UnityEngine;

public class PlanetParentIDScript : MonoBehaviour
{
    public int ThisPlanetID = -1;
}
