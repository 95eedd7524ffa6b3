/*
 * Gives the object an ID equal to the number of objects carrying TheTag when its Start runs, and
 * renames it with that ID. GetUniqueID logs and returns -2 while the ID still holds its initial
 * -1.
 */
using UnityEngine;

public class UniqueIDScript_SINGLE_ : MonoBehaviour
{
    public int UniqueID = -1;

    public string TheTag;

    bool donesync = false;

    GameObject[] OtherGameobjects;

    public int GetUniqueID()
    {
        if(UniqueID != -1)
        {
            return UniqueID;
        }
        else
        {
            Debug.Log("UNIQUE ID HAS NOT BEEN SET FOR OBJECT: " + gameObject.name);
            return -2;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        OtherGameobjects = GameObject.FindGameObjectsWithTag(TheTag);

        SetUniqueID();

        Debug.Log("ARRLENGTH: " + OtherGameobjects.Length);
    }

    void SetUniqueID()
    {
        // If this object carries TheTag, the count includes itself, so a lone tagged object gets
        // 1.
        UniqueID = OtherGameobjects.Length;
        gameObject.name = "PlayerCollection: ( Player " + UniqueID + " )";
        donesync = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
