/*
 * Copies this object's Slider value into a GlobalManager multiplier each frame. SliderType 1 sets
 * the enemy worth, 2 sets the item worth, and any other value writes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSliderScript : MonoBehaviour
{
    public int SliderType = -1;

    private GameObject GlobalManager;

    void Start()
    {
        
    }

    void Update()
    {
        if (GlobalManager == null)
        {
            // The lookup is retried every frame until an object tagged GlobalManager exists.
            GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        }
        else
        {
            if (SliderType == 1)
            {
                GlobalManager.GetComponent<GlobalManager>().EnemyWorthMultiplier = GetComponent<Slider>().value;
            }
            if (SliderType == 2)
            {
                GlobalManager.GetComponent<GlobalManager>().ItemWorthMultiplier = GetComponent<Slider>().value;
            }
        }
    }
}
