/*
 * Applies Layer as the renderer's sorting order at Start. When uniquetype is 1, Update scrolls the
 * material's main texture horizontally by rotatespeed per second, wrapping it between 0 and 1; any
 * other value does nothing.
 */
using UnityEngine;

public class SortLayerScript : MonoBehaviour
{
    public int Layer = 0;

    [SerializeField]
    int uniquetype = 0;
    [SerializeField]
    float rotatespeed = 0f;

    float TextureOffset = 0f;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Renderer>().sortingOrder = Layer;
    }

    void Update()
    {
        switch (uniquetype)
        {
            case 1:
                {
                    //Scrolling of the texture offset, used for spinning the spaceship
                    if(TextureOffset > 1)
                    {
                        // The wrap is checked before adding, so the offset may sit just past 1 for
                        // one frame, or just below 0 when the speed is negative.
                        TextureOffset = 0;
                    }
                    if (TextureOffset < 0)
                    {
                        TextureOffset = 1;
                    }
                    TextureOffset += rotatespeed * Time.deltaTime;
                    GetComponent<Renderer>().material.mainTextureOffset = new Vector2(TextureOffset, 0);

                    break;
                }
        }
    }
}
