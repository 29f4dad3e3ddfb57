// Stand-in for the LeanTween tweening plug-in: own small tween engine, ticked every frame by a hidden component.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only these four ease types exist here, while LeanTween offers many more.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeOutQuad,
    punch,
    easeShake
}

public class LTDescr
{
    internal enum Kind { Move, MoveLocal, MoveLocalY, Scale, RotateLocal, Value }
    internal Kind kind;
    internal GameObject go;
    internal Vector3 from, to, axis;
    internal float time, passed, applied;
    internal int loops;
    LeanTweenType ease = LeanTweenType.linear;
    Action<float> onUpdate;
    Action onComplete;

    public LTDescr setEase(LeanTweenType e) { ease = e; return this; }
    public LTDescr setLoopClamp() { return setLoopClamp(loops == 0 ? -1 : loops); }
    public LTDescr setLoopClamp(int n) { loops = n; return this; }
    public LTDescr setRepeat(int n) { loops = n; return this; }
    public LTDescr setOnUpdate(Action<float> a) { onUpdate = a; return this; }
    public LTDescr setOnComplete(Action a) { onComplete = a; return this; }
    public LTDescr setTo(Vector3 v) { to = v; return this; }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return t * (2 - t);
            case LeanTweenType.punch: return MathF.Sin(t * MathF.PI * 3) * (1 - t);
            case LeanTweenType.easeShake: return MathF.Sin(t * MathF.PI * 4) * (1 - t);
            default: return t;
        }
    }

    // Returns false when the tween is over.
    internal bool Tick(float dt)
    {
        if (go == null)
            return false;
        passed += dt;
        float t = time > 0 && passed < time * 0.9999f ? passed / time : 1f;
        float f = Ease(t);
        Vector3 v = from + (to - from) * f;
        Transform tr = go.transform;
        switch (kind)
        {
            case Kind.Move: tr.position = v; break;
            case Kind.MoveLocal: tr.localPosition = v; break;
            case Kind.MoveLocalY: var p = tr.localPosition; tr.localPosition = new Vector3(p.x, v.x, p.z); break;
            case Kind.Scale: tr.localScale = v; break;
            case Kind.RotateLocal:
                tr.localRotation = tr.localRotation * Quaternion.AngleAxis(v.x - applied, axis);
                applied = v.x;
                break;
        }
        if (onUpdate != null)
            onUpdate(v.x);
        if (t < 1f)
            return true;
        if (loops < 0 || --loops > 0)
        {
            passed = 0;
            return true;
        }
        if (onComplete != null)
            onComplete();
        return false;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenTicker ticker;

    static LeanTween()
    {
        Host.OnReset += () => tweens.Clear();
    }

    internal static void TickAll(float dt)
    {
        foreach (var tw in tweens.ToArray())
            if (tweens.Contains(tw) && !tw.Tick(dt))
                tweens.Remove(tw);
    }

    static LTDescr Add(LTDescr.Kind kind, GameObject go, Vector3 from, Vector3 to, float time)
    {
        if (ticker == null)
        {
            var holder = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            ticker = holder.AddComponent<LeanTweenTicker>();
        }
        var tw = new LTDescr { kind = kind, go = go, from = from, to = to, time = time };
        tweens.Add(tw);
        return tw;
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        return Add(LTDescr.Kind.Move, go, go.transform.position, to, time);
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        return Add(LTDescr.Kind.MoveLocal, go, go.transform.localPosition, to, time);
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        return Add(LTDescr.Kind.MoveLocalY, go, new Vector3(go.transform.localPosition.y, 0, 0), new Vector3(to, 0, 0), time);
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        return Add(LTDescr.Kind.Scale, go, go.transform.localScale, to, time);
    }

    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float degrees, float time)
    {
        var tw = Add(LTDescr.Kind.RotateLocal, go, Vector3.zero, new Vector3(degrees, 0, 0), time);
        tw.axis = axis;
        return tw;
    }

    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        return Add(LTDescr.Kind.Value, go, new Vector3(from, 0, 0), new Vector3(to, 0, 0), time);
    }

    public static void cancel(GameObject go)
    {
        tweens.RemoveAll(tw => tw.go == go);
    }
}

class LeanTweenTicker : MonoBehaviour
{
    void Update()
    {
        LeanTween.TickAll(Time.deltaTime);
    }
}
