// Stand-in for the iTween add-on: a small working replacement that moves objects and interpolates values frame by frame.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { none, pingPong }

    enum Kind { Move, Punch, Shake, Value }

    // Private on purpose: a clone of a tweened object gets a blank tween, which removes itself.
    Hashtable args;
    Kind kind;
    Vector3 amount, applied;   // move: whole offset; punch/shake: amplitude; applied: offset given so far
    object from, to;           // value tweens: float or Color
    float duration, elapsed, lastReal;
    bool local, realTime, pingPong, back;

    public static Hashtable Hash(params object[] pairs)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable a)
    {
        Vector3 p = Bool(a, "islocal") ? target.transform.localPosition : target.transform.position;
        Vector3 d = Vector3.zero;
        // Only "x" and "y" are read here, so z never moves; iTween itself also takes a "z" or
        // "position" key for MoveTo.
        if (a.Contains("x")) d.x = F(a["x"]) - p.x;
        if (a.Contains("y")) d.y = F(a["y"]) - p.y;
        Launch(target, a, Kind.Move, d);
    }

    public static void MoveAdd(GameObject target, Vector3 amount, float time)
    {
        MoveAdd(target, Hash("amount", amount, "time", time));
    }

    public static void MoveAdd(GameObject target, Hashtable a)
    {
        Vector3 d = a.Contains("amount") ? (Vector3)a["amount"] : Vector3.zero;
        if (a.Contains("x")) d.x = F(a["x"]);
        if (a.Contains("y")) d.y = F(a["y"]);
        Launch(target, a, Kind.Move, d);
    }

    public static void PunchPosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("time", time), Kind.Punch, amount);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("time", time), Kind.Shake, amount);
    }

    public static void ValueTo(GameObject target, Hashtable a)
    {
        iTween t = Launch(target, a, Kind.Value, Vector3.zero);
        t.from = a["from"] is Color ? a["from"] : F(a["from"]);
        t.to = a["to"] is Color ? a["to"] : F(a["to"]);
    }

    /// <summary>Removes every tween on the object (not on its children).</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponentsInChildren<iTween>(true))
        {
            if (t.gameObject != target) continue;
            t.enabled = false;
            Destroy(t);
        }
    }

    static iTween Launch(GameObject target, Hashtable a, Kind kind, Vector3 amount)
    {
        iTween t = target.AddComponent<iTween>();
        t.args = a;
        t.kind = kind;
        t.amount = amount;
        t.local = Bool(a, "islocal");
        t.realTime = Bool(a, "ignoretimescale");
        t.pingPong = a.Contains("looptype") && a["looptype"].ToString() == "pingPong";
        t.duration = a.Contains("time") ? F(a["time"]) : 1f;
        if (a.Contains("speed")) t.duration = Vector3.Distance(Vector3.zero, amount) / F(a["speed"]);
        t.lastReal = Time.realtimeSinceStartup;
        return t;
    }

    void Update()
    {
        if (args == null) { Destroy(this); return; }
        float now = Time.realtimeSinceStartup;
        elapsed += realTime ? now - lastReal : Time.deltaTime;
        lastReal = now;
        bool end = elapsed >= duration;
        // Progress is always linear and any "easetype" in the hash is ignored, whereas iTween
        // itself eases by default (easeOutExpo).
        object value = Apply(end ? 1f : elapsed / duration);
        if (args.Contains("onupdate")) Send("onupdate", value);
        if (!end) return;
        if (pingPong)
        {
            elapsed -= duration;
            back = !back;
        }
        else
        {
            enabled = false;
            Destroy(this);
        }
        if (args.Contains("oncomplete")) Send("oncomplete", null);
    }

    // Sets the state at progress p (0..1, linear) and returns the current value of a value tween.
    object Apply(float p)
    {
        if (back) p = 1f - p;
        if (kind == Kind.Value)
        {
            if (!(from is Color)) return (float)from + ((float)to - (float)from) * p;
            return Color.Lerp((Color)from, (Color)to, p);
        }
        Vector3 off;
        if (kind == Kind.Move) off = amount * p;
        else if (p >= 1f || p <= 0f) off = Vector3.zero;
        else if (kind == Kind.Punch) off = amount * (float)System.Math.Sin(System.Math.PI * p);
        else off = new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) * (1f - p);
        Vector3 step = off - applied;
        applied = off;
        if (local) transform.localPosition += step;
        else transform.position += step;
        return null;
    }

    void Send(string key, object value)
    {
        object param = args.Contains(key + "params") ? args[key + "params"] : value;
        gameObject.SendMessage((string)args[key], param);
    }

    static float F(object o) { return System.Convert.ToSingle(o); }

    static bool Bool(Hashtable a, string key) { return a.Contains(key) && System.Convert.ToBoolean(a[key]); }
}
