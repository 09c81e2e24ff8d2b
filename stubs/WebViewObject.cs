// Stand-in for the web-view plug-in's WebViewObject: keeps the page address (printing it), margins and visibility, shows nothing, and passes page messages to the callback.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    private System.Action<string> callback;

    public string Url { get; private set; }
    public int MarginLeft { get; private set; }
    public int MarginTop { get; private set; }
    public int MarginRight { get; private set; }
    public int MarginBottom { get; private set; }
    public bool Visible { get; private set; }

    public void Init(System.Action<string> callback)
    {
        this.callback = callback;
    }

    public void LoadURL(string url)
    {
        Url = url;
        System.Console.WriteLine("web view " + url);
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        MarginLeft = left;
        MarginTop = top;
        MarginRight = right;
        MarginBottom = bottom;
    }

    public void SetVisibility(bool visible)
    {
        Visible = visible;
    }

    /// <summary>A message from the page's script, as the page would send it.</summary>
    public void CallFromJS(string message)
    {
        if (callback != null) callback(message);
    }
}
