// Stand-in for iTween (the tweening library): MoveTo, RotateTo and ShakePosition add an iTween
// component to the target that runs over frames with Time.deltaTime, lands exactly on the target,
// sends the "oncomplete" message to "oncompletetarget" (or the tweened object) and removes itself.
// A new tween of the same kind on an object stops the one running there.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInSine, easeOutSine, easeInOutSine,
    }

    enum Kind { Move, Rotate, Shake }

    Kind kind;
    Vector3 from, to;
    float time, delay, elapsed;
    EaseType ease;
    string oncomplete;
    GameObject oncompletetarget;
    bool running, done;

    /// <summary>Pairs of key and value into a Hashtable (keys are not case sensitive).</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs pairs of key and value");
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return hash;
    }

    /// <summary>Moves to "position" (a Vector3 or a Transform) in world space.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
        => Launch(target, Kind.Move, args, args["position"] is Transform t ? t.position : (Vector3)args["position"]);

    /// <summary>Turns to "rotation" (Euler angles, or a Transform) in world space, each axis the short way round.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
        => Launch(target, Kind.Rotate, args, args["rotation"] is Transform t ? t.eulerAngles : (Vector3)args["rotation"]);

    /// <summary>Shakes randomly within amount, dying down over time, and ends where it started.</summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
        => Launch(target, Kind.Shake, Hash("time", time), amount);

    static void Launch(GameObject target, Kind kind, Hashtable args, Vector3 to)
    {
        foreach (var other in target.GetComponents<iTween>())
            if (other.kind == kind && !other.done) { other.done = true; Destroy(other); }
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.to = to;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.ease = args["easetype"] is EaseType e ? e : EaseType.easeOutQuad;
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
    }

    void Update()
    {
        if (done) return;
        if (delay > 0) { delay -= Time.deltaTime; return; }
        if (!running)
        {
            running = true;
            from = kind == Kind.Rotate ? transform.eulerAngles : transform.position;
        }
        elapsed += Time.deltaTime;
        float t = time <= 0 ? 1f : Mathf.Clamp01(elapsed / time);
        Apply(t);
        if (t < 1f) return;
        done = true;
        Destroy(this);
        if (!string.IsNullOrEmpty(oncomplete) && oncompletetarget != null)
            oncompletetarget.SendMessage(oncomplete, null, SendMessageOptions.DontRequireReceiver);
    }

    void Apply(float t)
    {
        float e = Ease(ease, t);
        switch (kind)
        {
            case Kind.Move:
                transform.position = t >= 1f ? to : Vector3.LerpUnclamped(from, to, e);
                break;
            case Kind.Rotate:
                transform.eulerAngles = t >= 1f ? to : new Vector3(
                    from.x + Mathf.DeltaAngle(from.x, to.x) * e,
                    from.y + Mathf.DeltaAngle(from.y, to.y) * e,
                    from.z + Mathf.DeltaAngle(from.z, to.z) * e);
                break;
            case Kind.Shake:
                float left = 1f - t;
                transform.position = t >= 1f ? from : from + new Vector3(
                    UnityEngine.Random.Range(-to.x, to.x) * left,
                    UnityEngine.Random.Range(-to.y, to.y) * left,
                    UnityEngine.Random.Range(-to.z, to.z) * left);
                break;
        }
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: { float u = 1f - t; return 1f - u * u * u; }
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
            default: return t;
        }
    }
}
