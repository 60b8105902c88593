/*
 * Static helpers that poll joystick 1 buttons through Unity's Input class, so no instance is
 * needed. The KeyDown checks are true only in the frame a button is pressed, so callers must poll
 * them every frame, for example from Update.
 */
using UnityEngine;

public class ICade : MonoBehaviour
{
    /// <summary>
    /// True if any of twelve joystick 1 buttons went down this frame. Buttons 0 and 12 are
    /// included, so a start press also counts here.
    /// </summary>
    public static bool isAnyButtonDownIos()
    {
        return
        Input.GetKeyDown(KeyCode.Joystick1Button14)
        || Input.GetKeyDown(KeyCode.Joystick1Button13)
        || Input.GetKeyDown(KeyCode.Joystick1Button4)
        || Input.GetKeyDown(KeyCode.Joystick1Button5)
        || Input.GetKeyDown(KeyCode.Joystick1Button6)
        || Input.GetKeyDown(KeyCode.Joystick1Button7)
        || Input.GetKeyDown(KeyCode.Joystick1Button9)
        || Input.GetKeyDown(KeyCode.Joystick1Button0)
        || Input.GetKeyDown(KeyCode.Joystick1Button12)
        || Input.GetKeyDown(KeyCode.Joystick1Button15)
        || Input.GetKeyDown(KeyCode.Joystick1Button8)
        || Input.GetKeyDown(KeyCode.Joystick1Button10);
    }

    /// <summary>
    /// Same twelve buttons as isAnyButtonDownIos, but true in every frame any of them is held down.
    /// </summary>
    public static bool isAnyButtonHoldIos()
    {
        return
        Input.GetKey(KeyCode.Joystick1Button14)
        || Input.GetKey(KeyCode.Joystick1Button13)
        || Input.GetKey(KeyCode.Joystick1Button4)
        || Input.GetKey(KeyCode.Joystick1Button5)
        || Input.GetKey(KeyCode.Joystick1Button6)
        || Input.GetKey(KeyCode.Joystick1Button7)
        || Input.GetKey(KeyCode.Joystick1Button9)
        || Input.GetKey(KeyCode.Joystick1Button0)
        || Input.GetKey(KeyCode.Joystick1Button12)
        || Input.GetKey(KeyCode.Joystick1Button15)
        || Input.GetKey(KeyCode.Joystick1Button8)
        || Input.GetKey(KeyCode.Joystick1Button10);
    }

    /// <summary>
    /// Only buttons 0 and 12 count as start, checked on the frame they are pressed.
    /// </summary>
    public static bool isStartButtonDown()
    {
        return Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetKeyDown(KeyCode.Joystick1Button12);
    }
}
