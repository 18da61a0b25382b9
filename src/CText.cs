/*
 * Wraps a Text so it can be set from plain strings, formatted LanString values or a number tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class CText : MonoBehaviour {
    public void SetText(string text) { GetComponent<Text>().text = text; }
    /// <summary>
    /// keepAsIs has no effect; both overloads end in the plain SetText.
    /// </summary>
    public void SetText(string text, bool keepAsIs) { SetText(text); }
    public void SetText(LanString text, bool keepAsIs) { SetText(text.ToString()); }
}

public class LanString {
    string format;
    object[] args;

    public LanString(string format, params object[] args) {
        this.format = format;
        this.args = args;
    }

    public override string ToString() { return string.Format(format, args); }
}

public static class Fx {
    /// <summary>
    /// Writes every tween step as a thousands-separated whole number, for example a step at 500.7
    /// shows "500".
    /// </summary>
    public static void SetValue(CText text, int to, float seconds, int from) {
        LeanTween.value(from, to, seconds).setOnUpdate((float value) => {
            text.SetText(Utils.ToCommaSeperate((long)value));
        });
    }
}
