using UnityEngine;

/// <summary>
/// Holds UI text objects for an item's type, damage, durability and gold value.
/// </summary>
public class InventoryStatReferences : MonoBehaviour
{
    public GameObject ItemTypeText;
    public GameObject ItemDamageText;
    public GameObject ItemDurabilityText;
    public GameObject ItemGoldValueText;

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
