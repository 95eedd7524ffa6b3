/*
 * Colours a floor sprite and its two circle sprites by floor type; the colour is applied once in
 * Update after each SetFloorColour call. Update also finds the object tagged PlanetCore once and
 * passes it the same floor type.
 */
using UnityEngine;

public class PlanetFloorScript : MonoBehaviour
{
    [SerializeField]
    Color FloorColour;

    [SerializeField]
    GameObject Circle1;

    [SerializeField]
    GameObject Circle2;

    GameObject PlanetCore;

    bool hassetfloorcolour = false;
    int CurrFloorType = -1;

    /// <summary>
    /// Types 0 to 3 map to white, grey, green and red. Any other type, including the starting -1,
    /// keeps the previous colour but still triggers a repaint.
    /// </summary>
    public void SetFloorColour(int type)
    {
        CurrFloorType = type;


        hassetfloorcolour = false;
        if (type == 0)
        {
            FloorColour = Color.white;
        }
        if (type == 1)
        {
            FloorColour = Color.grey;
        }
        if (type == 2)
        {
            FloorColour = Color.green;
        }
        if (type == 3)
        {
            FloorColour = Color.red;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!hassetfloorcolour)
        {
            GetComponent<SpriteRenderer>().color = FloorColour;
            Circle1.GetComponent<SpriteRenderer>().color = FloorColour;
            Circle2.GetComponent<SpriteRenderer>().color = FloorColour;

            hassetfloorcolour = true;
        }

        if (PlanetCore == null)
        {
            PlanetCore = GameObject.FindGameObjectWithTag("PlanetCore");
            PlanetCore.GetComponent<PlanetFloorScript>().SetFloorColour(CurrFloorType);
        }

    }
}
