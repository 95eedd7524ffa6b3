using UnityEngine;

/// <summary>
/// Only holds a reference to TheStarController; nothing here assigns it.
/// </summary>
public class StarReference : MonoBehaviour
{
    public GameObject TheStarController;
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
