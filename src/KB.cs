/*
 * Static map from camera actions to Unity KeyCodes. By default the left mouse button drags the
 * camera and W, A, S and D move it. Lookups go through KC. Rebinding goes through BindKey or
 * BindMouse, which both refuse a code that is already bound to another action.
 */
using System.Collections.Generic;

using UnityEngine;

public static class KB
{
    public enum KeyTypes
    {
        CameraDrag = 0,
        CameraUp = 1,
        CameraDown = 2,
        CameraLeft = 3,
        CameraRight = 4,
    }
    public enum InputType
    {
        Keyboard = 0,
        Mouse = 1,
    }

    private static Dictionary<KeyTypes, KeyCode> Keys = new Dictionary<KeyTypes, KeyCode>
    {
        { KeyTypes.CameraDrag, KeyCode.Mouse0 },
        { KeyTypes.CameraUp, KeyCode.W },
        { KeyTypes.CameraDown, KeyCode.S },
        { KeyTypes.CameraLeft, KeyCode.A },
        { KeyTypes.CameraRight, KeyCode.D },
    };

    /// <summary>
    /// Mouse button numbers 0, 1 and 2 map to these codes by array index.
    /// </summary>
    private static KeyCode[] MouseButtons = new KeyCode[] { KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2 };

    public static Dictionary<KeyTypes, KeyCode> keys { get { return Keys; } }

    public static KeyCode KC(KeyTypes type)
    {
        return Keys[type];
    }

    public static void BindKey(KeyTypes type, KeyCode code)
    {
        // Refuses a code held by a different action but allows rebinding an action to its own
        // code; for example, binding CameraUp to S is ignored while CameraDown holds S.
        if (Keys.ContainsValue(code) && Keys[type] != code)
        {
            return;
        }

        Keys[type] = code;
    }

    public static void BindMouse(KeyTypes type, int code)
    {
        // Out-of-range button numbers are ignored; for example, button 3 changes nothing.
        if (code < 0 || code >= MouseButtons.Length)
        {
            return;
        }

        KeyCode mouse = MouseButtons[code];
        if (Keys.ContainsValue(mouse) && Keys[type] != mouse)
        {
            return;
        }

        Keys[type] = mouse;
    }
}
