/*
 * Runs one action per button click, chosen by the integer code in buttonnum. Negative codes and
 * codes 1 and 2 handle menu actions: the how-to-play panel, debug mode, quitting and scene loads.
 * Codes 100 to 2100 in steps of 100 pick a machine on the player and switch it into build mode.
 * Start hooks TaskOnClick to the Button on the same object. Update looks up the player and the
 * global manager by tag and retries each frame while either is missing, so the click branches that
 * use them rely on those lookups having already succeeded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class menubuttonscript : MonoBehaviour
{
    /// <summary>
    /// Set per button in the inspector; a value that matches none of the branches makes a click do
    /// nothing.
    /// </summary>
    public int buttonnum;
    GameObject GlobalManager;
    GameObject Player;
    
    /// <summary>
    /// Must be assigned in the inspector for code -4, which only sets the flag on its
    /// HowToPlayScript.
    /// </summary>
    [SerializeField]
    GameObject HowToPlayGameobject;

    // Start is called before the first frame update
    void Start()
    {
        // Needs a Button component on this same object, because GetComponent returns null when
        // there is none.
        GetComponent<Button>().onClick.AddListener(TaskOnClick);
    }

    /// <summary>
    /// The branches are separate ifs, but each tests a different value, so at most one runs per
    /// click.
    /// </summary>
    public void TaskOnClick()
    {
        if(buttonnum == -4)
        {
            HowToPlayGameobject.GetComponent<HowToPlayScript>().IsShowHowToPlay = true;
        }

        if(buttonnum == -3)
        {
            GlobalManager.GetComponent<GlobalManager>().ToggleDebugMode();
        }

        if(buttonnum == -2)
        {
            Application.Quit();
        }

        if(buttonnum == -1)
        {
            SceneManager.LoadScene("MenuScene");
        }

        if(buttonnum == 1)
        {
            Debug.Log("MultiplayerButtonClick");

            SceneManager.LoadScene("Scene5");
        }

        if(buttonnum == 2)
        {
            Debug.Log("SingleplayerButtonClick");
            SceneManager.LoadScene("SingleplayerScene");
        }

        // Build-machine codes map to machine index buttonnum / 100 - 1, so 100 selects 0 and 700
        // selects 6; the index is written before SetBuildModeOnButton is called.
        if(buttonnum == 100)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 0;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }

        if(buttonnum == 200)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 1;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }

        if(buttonnum == 300)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 2;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }

        if(buttonnum == 400)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 3;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }

        if(buttonnum == 500)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 4;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 600)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 5;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 700)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 6;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 800)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 7;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 900)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 8;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 1000)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 9;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 1100)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 10;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 1200)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 11;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 1300)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 12;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 1400)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 13;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 1500)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 14;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 1600)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 15;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 1700)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 16;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 1800)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 17;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 1900)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 18;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        if(buttonnum == 2000)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 19;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
        // 2100 is the highest code handled, and it selects machine 20.
        if(buttonnum == 2100)
        {
            Player.GetComponent<PlayerControl2d>().CurrentlySelectedMachine = 20;
            Player.GetComponent<PlayerControl2d>().SetBuildModeOnButton();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The player is resolved here rather than in Start and retried while null, so an object
        // tagged 2dplayer that appears after this button starts is still found.
        if(Player == null)
        {
            Player = GameObject.FindGameObjectWithTag("2dplayer");
        }

        // Resolved the same way; only code -3 uses it.
        if(GlobalManager == null)
        {
            GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        }
    }
}
