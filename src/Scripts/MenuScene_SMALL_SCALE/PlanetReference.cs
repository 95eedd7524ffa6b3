using UnityEngine;

/// <summary>
/// It only stores a reference to ThePlanetController and has no behaviour of its own.
/// </summary>
public class PlanetReference : MonoBehaviour
{
    public GameObject ThePlanetController;

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
