// Stand-in for Unity's Input System (UnityEngine.InputSystem): an action, its performed event, and Press for the host's keys.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem;

public class InputAction
{
    static readonly List<InputAction> all = new();
    readonly string binding;
    bool enabled;
    public event Action<CallbackContext> performed;

    /// <summary>
    /// The name is ignored, unlike the Input System.
    /// </summary>
    public InputAction(string name = null, string binding = null)
    {
        this.binding = binding;
        all.Add(this);
    }

    public void Enable() => enabled = true;
    public void Disable() => enabled = false;

    // The host presses a key, such as "<Keyboard>/space".
    public static void Press(string path)
    {
        foreach (InputAction a in all.ToArray())
        {
            if (a.enabled && a.binding == path) a.performed?.Invoke(new CallbackContext { performed = true });
        }
    }

    public struct CallbackContext { public bool performed; }
}
