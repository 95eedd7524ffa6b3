/*
 * Pitches the object with vertical mouse movement and tracks the total in mouselooky, pushing it
 * back in small steps once it passes ±90.
 */
using UnityEngine;
public class ClampRotationScript_SINGLE_ : MonoBehaviour
{

    float mousey;
	int mousesensitivity;
	float mouselooky;
    // Use this for initialization
    void Start()
    {
        mousey = 0.0f;
        mousesensitivity = 200;
    }

    // Update is called once per frame
    void Update()
    {
		// Past either limit the mouse is ignored and a fixed nudge turns the pitch back toward the
		// range.
		if (mouselooky <= -90)
		{
			mousey = 0.1f;
		}
		else if (mouselooky >= 90)
		{
			mousey = -0.1f;
		}
		else
		{
			mousey = Input.GetAxis("Mouse Y");
		}

		mouselooky += mousey * mousesensitivity * Time.deltaTime;
		GetComponent<Transform>().Rotate(new Vector3(-mousey * Time.deltaTime * mousesensitivity, 0, 0));
	}
}
