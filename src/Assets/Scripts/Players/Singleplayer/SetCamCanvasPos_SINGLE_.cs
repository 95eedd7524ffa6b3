/*
 * Once, on the first Update rather than in Start, records UIstuff's world position and sets the
 * name label to "Singleplayer (ME)"; hasbeenset stops later frames from repeating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCamCanvasPos_SINGLE_ : MonoBehaviour
{
    public GameObject ThisPlayerCollection;
    public GameObject UIstuff;
    private bool hasbeenset;
    Vector3 OriginalPosition;
    public GameObject playernametext;
    void Start()
    {
        hasbeenset = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!hasbeenset)
        {
            OriginalPosition = UIstuff.GetComponent<Transform>().position;
            playernametext.GetComponent<Text>().text = "Singleplayer (ME)";
            hasbeenset = true;
        }
    }
}
