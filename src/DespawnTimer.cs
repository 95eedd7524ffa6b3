/*
 * Destroys its object once TheDespawnTimer seconds (5 by default) of frame time have passed.
 */
using UnityEngine;

public class DespawnTimer : MonoBehaviour
{
    [SerializeField] private float TheDespawnTimer = 5;

    void Start()
    {
        
    }

    void Update()
    {
        TheDespawnTimer -= Time.deltaTime;

        if (TheDespawnTimer <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
