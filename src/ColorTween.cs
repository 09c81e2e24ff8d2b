/*
 * Fades a label's alpha back and forth between 1 and 0 every half second, ping-ponging forever.
 * iTween feeds each interpolated value to onupdatecolor, which writes it into the color.
 */
using UnityEngine;

public class ColorTween : MonoBehaviour
{
    public UILabel sprite;
    // Use this for initialization
    void Start()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 1,
            "to", 0,
            "onupdate", "onupdatecolor",
            "time", 0.5,
            "looptype", iTween.LoopType.pingPong,
            "easetype", iTween.EaseType.linear));
    }

    //補間処理
    void onupdatecolor(float a)
    {
        var r = sprite.color;
        r.a = a;
        sprite.color = r;
    }
}
