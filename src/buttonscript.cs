/*
 * Handler for a UI button; buttontype picks the action. Type 0 regenerates the shop item in every
 * object tagged ShopItemBox except slots of type -3.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonscript : MonoBehaviour
{
    [SerializeField] private int buttontype;



    private GameObject[] AllShopItemBoxes;

    void Start()
    {
        
    }

    public void ButtonFunction()
    {
        if (buttontype == 0)
        {
            // Searched again on each press, so boxes added since the last press are included.
            AllShopItemBoxes = GameObject.FindGameObjectsWithTag("ShopItemBox");

            foreach(GameObject i in AllShopItemBoxes)
            {
                if (i.GetComponent<InventorySlotScript>().InventorySlotType != -3)
                {
                    i.GetComponent<InventorySlotScript>().GenerateShopItem();
                }
            }
        }

    }


    void Update()
    {
        
    }
}
