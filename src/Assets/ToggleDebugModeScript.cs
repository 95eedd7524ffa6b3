/*
 * Shows or hides the debug tools object each frame to match the GlobalManager's debug flag, and
 * passes toggle changes to the GlobalManager.
 */
using UnityEngine;
using UnityEngine.UI;


public class ToggleDebugModeScript: MonoBehaviour {
   
    GameObject GlobalManager;
    public GameObject DebugToolsGameobject;
    // Use this for initialization
    void Start () {
       
	}
	
   public void OnValueChanged () {
             GlobalManager.GetComponent<GlobalManager>().ToggleDebugMode(GetComponent<Toggle>().isOn);
    }
    void Update(){
        // The manager lookup is retried every Update until it succeeds. Visibility follows the
        // manager's flag, not the toggle itself.
        if (GlobalManager == null){
            GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        }else{
            if (GlobalManager.GetComponent<GlobalManager>().IsDebugMode == true){
                DebugToolsGameobject.SetActive(true);
            }else{
                DebugToolsGameobject.SetActive(false);
            }
        }
    }
}
