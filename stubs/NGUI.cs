// Stand-in for the NGUI add-on: UILabel's text and color, and UIButtonMessage, which sends its function name when the button is tapped; it draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>The tap: sends functionName to target, or to this object when there is none.</summary>
    public void OnClick()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName);
    }
}
