/*
 * Hides the system cursor and moves this object to follow the mouse, 20 pixels to the right and 20
 * below. Escape toggles showing the system cursor again.
 */
using UnityEngine;

public class cursorscript : MonoBehaviour
{
    void Start()
    {
        Cursor.visible = false;
    }

    private bool cursortoggle;
    void Update()
    {
        Vector3 cursorpos = Input.mousePosition;

        transform.position = new Vector3(cursorpos.x + 20, cursorpos.y - 20, cursorpos.z+9.5f);

        
        if (cursortoggle)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        else
        {
            Cursor.visible = false;
        }


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The toggle flips after the visibility check, so the change shows on the next frame.
            cursortoggle = !cursortoggle;
        }
        
    }
}
