/*
 * Tints the front and back atmosphere sprites with one shared RGB colour, each with its own alpha.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class AtmosphereReferences : MonoBehaviour
{
    public GameObject AtmosphereFront;
    public GameObject AtmosphereBack;

    [SerializeField] private Color AtmosphereColour = new Color();




    /// <summary>
    /// Both referenced objects need a SpriteRenderer, since GetComponent is called on each without
    /// a null check.
    /// </summary>
    public void SetAtmosphereColour(Color Colour, float FrontAlpha, float BackAlpha)
    {
        AtmosphereColour = Colour;
        // The alpha of Colour is dropped here: FrontAlpha 0.5 gives (r, g, b, 0.5).
        AtmosphereFront.GetComponent<SpriteRenderer>().color = new Color(AtmosphereColour.r, AtmosphereColour.g, AtmosphereColour.b, FrontAlpha);
        AtmosphereBack.GetComponent<SpriteRenderer>().color = new Color(AtmosphereColour.r, AtmosphereColour.g, AtmosphereColour.b, BackAlpha);
    }

    // Start is called before the first frame update
    void Start()
    {

    }
}
