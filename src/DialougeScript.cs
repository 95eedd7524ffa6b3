/*
 * Shows a two-speaker dialogue box whose lines alternate between the first and second portrait;
 * pressing E steps through them. Start builds the first list from the inspector strings.
 * SetDialouge swaps in a new list only after the current one has finished. Each frame Update picks
 * the current entry by the 1-based CurrStringInt, writes its text and hides the box once
 * HasFinishedText is set. ImagesUpdate shows the speaker's name and covers the portrait of whoever
 * is not speaking.
 */
using UnityEngine.UI;
using UnityEngine;

public class DialougeString
{
    public string TheString;
    public string SpeakerNameString;
    private string Image1NameString;
    private string Image2NameString;
    public bool IsImage1;

    public int SentID;

    /// <summary>
    /// The speaker name is fixed here from the two names passed in, so later changes to the
    /// script's name fields do not affect entries already built.
    /// </summary>
    public void SetAttributes(string TheStringIn, bool IsImage1In, int SentIDIn, string Image1NameStringIN, string Image2NameStringIN)
    {
        TheString = TheStringIn;
        IsImage1 = IsImage1In;
        SentID = SentIDIn;
        Image1NameString = Image1NameStringIN;
        Image2NameString = Image2NameStringIN;

        if (IsImage1 == true)
        {
            SpeakerNameString = Image1NameString;
        }
        else
        {
            SpeakerNameString = Image2NameString;
        }
    }
}


public class DialougeScript : MonoBehaviour
{
    public GameObject DialougeBackground;
    public GameObject TextObject;

    /// <summary>
    /// 1-based: Update reads ScriptStrings[CurrStringInt - 1], so valid values run from 1 to the
    /// array length.
    /// </summary>
    [SerializeField]private int CurrStringInt = 1;
    private DialougeString CurrentString;

    [SerializeField] private string[] ScriptStringsSetup;
    public DialougeString[] ScriptStrings;

    [SerializeField] private bool HasFinishedText;
    public int SentID;

    [Header("DialougeImages")]

    //IMAGE1
    public GameObject Image1stuff;
    public GameObject Image1Cover;
    public GameObject Image1; 
    public GameObject Image1NameText;
    public Texture Image1Texture;
    public string Image1NameString;

    //IMAGE2
    public GameObject Image2stuff;
    public GameObject Image2Cover;
    public GameObject Image2;
    public GameObject Image2NameText;
    public Texture Image2Texture;
    public string Image2NameString;

    public GameObject DialougeNamePrecursorText;
    [SerializeField] private bool IsImage1Talking;




    void Start()
    {
        // HasFinishedText starts false, so these lines show first and SetDialouge refuses new ones
        // until the player has read through them.
        ScriptStrings = GetAlternatingDialougeString(ScriptStringsSetup, 1);

        Image1.GetComponent<RawImage>().texture = Image1Texture;
        Image2.GetComponent<RawImage>().texture = Image2Texture;
    }


    public void SetDialouge(DialougeString[] ScriptStringsIN, int sentIDIn)
    {
        if (HasFinishedText == true)
        {
            SentID = sentIDIn;
            // The entries are copied into a new array, so later changes to the caller's array do
            // not alter the running dialogue. The DialougeString objects themselves are shared.
            ScriptStrings = new DialougeString[ScriptStringsIN.Length];


            for (int i = 0; i < ScriptStringsIN.Length; i++)
            {
                ScriptStrings[i] = ScriptStringsIN[i];
            }

            CurrStringInt = 1;
            HasFinishedText = false;
        }
        else
        {
            Debug.Log("Tried to set dialouge object, dialouge already displaying");
        }
    }



    //Handles the name and border glow of the current Image that is talking
    private void ImagesUpdate()
    {
        //name handling
        Image1NameText.GetComponent<Text>().text = Image1NameString;
        Image2NameText.GetComponent<Text>().text = Image2NameString;


        if (CurrentString != null)
        {
            IsImage1Talking = CurrentString.IsImage1;

            //sets the glow for both image frames, causes the side not talking to be the one that has a highlight
            if (CurrentString.IsImage1)
            {
                DialougeNamePrecursorText.GetComponent<Text>().text = CurrentString.SpeakerNameString + ": ";

                Image2Cover.SetActive(true);
                Image1Cover.SetActive(false);
            }
            else
            {
                DialougeNamePrecursorText.GetComponent<Text>().text = CurrentString.SpeakerNameString + ": ";

                Image1Cover.SetActive(true);
                Image2Cover.SetActive(false);
            }
        }
    }

    public DialougeString[] GetAlternatingDialougeString(string[] s, int SendID)
    {
        bool Image1IsTalking = true;

        DialougeString[] TheDialougeStrings = new DialougeString[s.Length];

        for(int i = 0; i < s.Length; i++)
        {
            TheDialougeStrings[i] = new DialougeString();
            TheDialougeStrings[i].SetAttributes(s[i], Image1IsTalking, SendID, Image1NameString, Image2NameString);

            // Alternation starts with image 1. For five lines, entries 0, 2 and 4 go to image 1,
            // and entries 1 and 3 go to image 2.
            Image1IsTalking = !Image1IsTalking;
        }

        return TheDialougeStrings;
    }
    
    void Update()
    {
        ImagesUpdate();

        //testing
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            string[] TestStrings = {"StrTest1", "StrTest2", "StrTest3", "StrTest4", "StrTest5" };
           
            SetDialouge(GetAlternatingDialougeString(TestStrings, 1), 1);
        }

        if (Input.GetKeyDown(KeyCode.E) && ScriptStrings != null)
        {
            //checks the integer value that is one above the current one, to ensure there is another dialoguestring incase it's the end of the array
            if (CurrStringInt + 1 <= ScriptStrings.Length)
            {
                CurrStringInt++;
            }
            else
            {
                // With three lines, E moves 1 to 2 to 3. The next press finds 4 > 3, marks the
                // text finished and rewinds to 1, which hides the box.
                HasFinishedText = true;

                CurrStringInt = 1;
            }
        }

        //dialogue box visual toggle
        if (HasFinishedText)
        {
            DialougeBackground.SetActive(false);
        }
        else
        {
            DialougeBackground.SetActive(true);
        }


        //sets the current text to be equal to the scripstrings with the index int value -1
        if (ScriptStrings != null && ScriptStrings.Length > 0)
        {
            // This runs even after the text has finished, so the hidden box is already set to the
            // first line. The null and length checks avoid indexing an empty list.
            CurrentString = ScriptStrings[CurrStringInt - 1];

            TextObject.GetComponent<Text>().text = CurrentString.TheString;
        }
    }
}
