// Stand-in for iTween (tweening library): each tween is an iTween component on the target that moves its value
// frame by frame over "time" (after "delay"), then sends oncomplete (onupdate each frame) by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeOutExpo, linear }
    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Rotate, Scale, Fade, Value }

    Kind kind;
    Hashtable args;
    float time = 1f, delay, elapsed;
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop = LoopType.none;
    bool local, begun, reverse, stopped;
    Vector3 from, to;
    Renderer[] renderers;
    GameObject owner;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // An odd trailing argument is dropped here; iTween instead logs an error and returns null
        // when Hash gets an odd number of arguments.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
    }

    static void Launch(GameObject target, Kind kind, Hashtable given)
    {
        if (target == null) return;
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind) old.Dispose();
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry e in given) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        iTween t = target.AddComponent<iTween>();
        t.owner = target;
        t.kind = kind;
        t.args = a;
        // Only time, delay, islocal, easetype, looptype, includechildren, alpha or amount, from,
        // to, the target keys and the callback keys are read here; keys such as speed or onstart,
        // which iTween acts on, have no effect.
        if (a.ContainsKey("time")) t.time = Convert.ToSingle(a["time"]);
        if (a.ContainsKey("delay")) t.delay = Convert.ToSingle(a["delay"]);
        if (a.ContainsKey("islocal")) t.local = Convert.ToBoolean(a["islocal"]);
        // The enum holds five curves, so iTween names missing from it, such as spring or
        // easeOutBounce, fall back to easeOutExpo here.
        t.ease = Parse(a["easetype"], EaseType.easeOutExpo);
        t.loop = Parse(a["looptype"], LoopType.none);
    }

    static T Parse<T>(object v, T fallback) where T : struct
    {
        if (v is T) return (T)v;
        T r;
        return v != null && Enum.TryParse(v.ToString(), true, out r) ? r : fallback;
    }

    void Dispose()
    {
        if (stopped) return;
        stopped = true;
        Destroy(this);
    }

    void Update()
    {
        if (stopped) return;
        if (args == null) { Dispose(); return; }
        if (!begun)
        {
            delay -= Time.deltaTime;
            if (delay > 0f) return;
            Begin();
            begun = true;
        }
        else
        {
            elapsed += Time.deltaTime;
        }
        float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        float v = Ease(reverse ? 1f - p : p);
        Apply(v);
        if (kind == Kind.Value) Send("onupdate", from.x + (to.x - from.x) * v, true);
        else Send("onupdate", null, false);
        if (p < 1f) return;
        elapsed = 0f;
        if (loop == LoopType.none) Dispose();
        else if (loop == LoopType.pingPong) reverse = !reverse;
        Send("oncomplete", null, false);
    }

    void Begin()
    {
        Transform t = transform;
        switch (kind)
        {
            case Kind.Move:
                from = local ? t.localPosition : t.position;
                to = Target("position", from, tr => local ? tr.localPosition : tr.position);
                break;
            case Kind.Rotate:
                from = local ? t.localEulerAngles : t.eulerAngles;
                to = Target("rotation", from, tr => local ? tr.localEulerAngles : tr.eulerAngles);
                to = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
                break;
            case Kind.Scale:
                from = t.localScale;
                to = Target("scale", from, tr => tr.localScale);
                break;
            case Kind.Fade:
                bool children = !args.ContainsKey("includechildren") || Convert.ToBoolean(args["includechildren"]);
                renderers = children ? GetComponentsInChildren<Renderer>() : GetComponents<Renderer>();
                from.x = renderers.Length > 0 && renderers[0].material != null ? renderers[0].material.color.a : 1f;
                to.x = Convert.ToSingle(args.ContainsKey("alpha") ? args["alpha"] : args.ContainsKey("amount") ? args["amount"] : 0f);
                break;
            case Kind.Value:
                // Only single numbers are tweened here: a Vector3 or Color given as from or to
                // makes Convert.ToSingle throw, while iTween's ValueTo accepts those types.
                from.x = Convert.ToSingle(args["from"]);
                to.x = Convert.ToSingle(args["to"]);
                break;
        }
    }

    Vector3 Target(string key, Vector3 start, Func<Transform, Vector3> ofTransform)
    {
        object v = args[key];
        Vector3 r = start;
        if (v is Transform) r = ofTransform((Transform)v);
        else if (v is Vector3) r = (Vector3)v;
        if (args.ContainsKey("x")) r.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) r.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) r.z = Convert.ToSingle(args["z"]);
        return r;
    }

    void Apply(float v)
    {
        Vector3 now = from + (to - from) * v;
        Transform t = transform;
        switch (kind)
        {
            case Kind.Move:
                if (local) t.localPosition = now; else t.position = now;
                break;
            case Kind.Rotate:
                if (local) t.localEulerAngles = now; else t.eulerAngles = now;
                break;
            case Kind.Scale:
                t.localScale = now;
                break;
            case Kind.Fade:
                foreach (Renderer r in renderers)
                {
                    if (r == null || r.material == null) continue;
                    Color c = r.material.color;
                    c.a = now.x;
                    r.material.color = c;
                }
                break;
        }
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            default: return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
        }
    }

    // Sends the callback named by args[key] to args[key + "target"] (default: this object), with args[key + "params"]
    // or, for a value tween's onupdate, the current value.
    void Send(string key, object value, bool hasValue)
    {
        string method = args[key] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject target = args[key + "target"] as GameObject;
        if (target == null) target = owner;
        if (!hasValue && args.ContainsKey(key + "params")) { value = args[key + "params"]; hasValue = true; }
        target.SendMessage(method, hasValue ? value : null, SendMessageOptions.DontRequireReceiver);
    }
}
