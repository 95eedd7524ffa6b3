/*
 * Holds one GameObject reference, for example a cloud's drifting child.
 */
using UnityEngine;

public class SimpleReference : MonoBehaviour
{
    public GameObject TheReferenceGameobject;
}
