/*
 * A paged help viewer. Escape hides it, A/Left and D/Right step through the textures with
 * wrap-around, and each frame the current texture and an "(n OF total)" label are drawn.
 * Visibility follows IsShowHowToPlay, which only Escape clears here.
 */
using UnityEngine;
using UnityEngine.UI;
public class HowToPlayScript : MonoBehaviour
{
    [SerializeField]
    private int CurrentHelpView = 0;
    [SerializeField]
    private Texture[] textures;
    [SerializeField]
    private GameObject HelpGameobject;
    [SerializeField]
    private Text BottomSlidesNumberText;
    public bool IsShowHowToPlay = false;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            IsShowHowToPlay = false;
        }
            HelpGameobject.SetActive(IsShowHowToPlay);
        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            CurrentHelpView--;
        }
        if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            CurrentHelpView++;
        }
        // Wraps in both directions. With 4 textures, stepping left from 0 gives 3 and right from 3
        // gives 0, labelled "(4 OF 4)" and "(1 OF 4)". Paging still works while the viewer is
        // hidden.
        if (CurrentHelpView < 0)
        {
            CurrentHelpView = textures.Length-1;
        }
        if (CurrentHelpView > textures.Length-1)
        {
            CurrentHelpView = 0;
        }
        BottomSlidesNumberText.text = "(" + (CurrentHelpView + 1) + " OF " + textures.Length + ")";
        HelpGameobject.GetComponent<RawImage>().texture = textures[CurrentHelpView];
    }
}
