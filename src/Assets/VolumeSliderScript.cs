/*
 * Sends the slider value to GlobalManager as music volume. Start finds the manager before setting
 * the default value of 0.2.
 */
using UnityEngine;
using UnityEngine.UI;


public class VolumeSliderScript : MonoBehaviour {
   
    GameObject GlobalManager;
    // Use this for initialization
    void Start () {
        GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        GetComponent<Slider>().value = 0.2f;
	}
	
   public void OnSliderChanged () {
        GlobalManager.GetComponent<GlobalManager>().ChangeMusicVolume(GetComponent<Slider>().value);
   }
}
