/*
 * Keeps a single copy of this object alive across scene loads. The copy holds a galaxy ID that
 * starts at 1 and is changed through SetGalaxyID.
 */
using UnityEngine;

public class multiscenescript : MonoBehaviour
{
    public int galaxyid = 1;

    void Awake()
    {
        // The count includes this object, so any second copy destroys itself.
        if(GameObject.FindGameObjectsWithTag("multisceneobject").Length > 1)
        {
            GameObject.Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {

    }


    public void SetGalaxyID(int id)
    {
        galaxyid = id;
    }

    void Update()
    {

    }
}
