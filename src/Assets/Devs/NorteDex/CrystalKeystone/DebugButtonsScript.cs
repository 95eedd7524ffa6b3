/*
 * Component whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class DebugButtonsScript : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
