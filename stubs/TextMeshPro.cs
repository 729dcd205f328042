// Stand-in for TextMeshPro (TMPro): a UI text shows on the console, the screen's stand-in.
using UnityEngine;

namespace TMPro;

public class TextMeshProUGUI : Component
{
    string shown;

    public string text
    {
        get => shown;
        // Logs each value, unlike TextMeshPro.
        set { shown = value; Debug.Log($"{gameObject.name}: {value}"); }
    }
}
