/*
 * Holds inspector references to a consumable slot's item, quantity text and highlight visual.
 */
using UnityEngine;

public class ConsumableSlotReferences : MonoBehaviour
{
    public GameObject PotionItem;
    public GameObject QuantityText;
    public GameObject ConsumableHighlightedVisual;

    void Start()
    {
        
    }
}
