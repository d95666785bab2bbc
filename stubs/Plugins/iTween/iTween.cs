// Stand-in for the iTween asset: iTween.Hash and iTween.MoveTo with the arguments "position",
// "islocal", "easetype" and "time". MoveTo puts an iTween component on the target that moves it
// from where it is to the position over the time (Time.deltaTime), eased, then removes itself,
// headless.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>Easing curves: linear and the power curves (quad 2 ... quint 5) easing in, out,
    /// or both.</summary>
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        linear
    }

    Vector3 from;
    Vector3 to;
    bool isLocal;
    EaseType ease = EaseType.easeOutQuad;
    float duration = 1f;
    float elapsed;

    /// <summary>A Hashtable of name/value pairs: Hash("time", 1f, "islocal", true, ...).</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash needs name/value pairs (an even number of arguments).");
            return new Hashtable();
        }
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves target to args["position"] (world space, or local with "islocal" true) over
    /// args["time"] seconds (1 if not given) with args["easetype"]. A move already running on the
    /// target is replaced.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null || !args.ContainsKey("position"))
        {
            Debug.LogError("iTween.MoveTo needs a target and a \"position\".");
            return;
        }
        foreach (var old in target.GetComponents<iTween>())
        {
            old.enabled = false;
            Destroy(old);
        }
        var tween = target.AddComponent<iTween>();
        tween.isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
        tween.to = (Vector3)args["position"];
        tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
        if (args.ContainsKey("time"))
            tween.duration = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("easetype"))
        {
            var e = args["easetype"];
            tween.ease = e is EaseType et ? et : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        var p = Vector3.LerpUnclamped(from, to, Ease(ease, t));
        if (isLocal)
            transform.localPosition = p;
        else
            transform.position = p;
        if (t >= 1f)
            Destroy(this);
    }

    static float Ease(EaseType type, float t)
    {
        if (type == EaseType.linear)
            return t;
        int power = 2 + (int)type / 3;
        switch ((int)type % 3)
        {
            case 0: return Mathf.Pow(t, power);
            case 1: return 1f - Mathf.Pow(1f - t, power);
            default: return t < 0.5f ? Mathf.Pow(2f * t, power) / 2f : 1f - Mathf.Pow(2f - 2f * t, power) / 2f;
        }
    }
}
