/*
 * Stand-in for the tween library (iTween): ScaleTo, RotateAdd, PunchScale and PunchPosition. Each call
 * adds an iTween component to the target that moves it linearly in time after its delay, leaves it
 * exactly at the end value and then removes itself. Punches shake and end where they started.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only linear is called; every tween here is linear.
    /// </summary>
    public enum EaseType { linear }

    private enum Kind { Scale, Rotate, PunchScale, PunchPosition }

    private Kind kind;
    private Vector3 amount;
    private float time;
    private float delay;
    private float elapsed;
    private bool started;
    private bool stopped;
    private Vector3 start;

    /// <summary>
    /// Key, value, key, value, ...
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Add(target, Kind.Scale, (Vector3)args["scale"], args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Add(target, Kind.Scale, scale, Hash("time", time));
    }

    /// <summary>
    /// "amount" is in degrees, added to localEulerAngles.
    /// </summary>
    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Add(target, Kind.Rotate, (Vector3)args["amount"], args);
    }

    public static void RotateAdd(GameObject target, Vector3 amount, float time)
    {
        Add(target, Kind.Rotate, amount, Hash("time", time));
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Add(target, Kind.PunchScale, amount, Hash("time", time));
    }

    public static void PunchPosition(GameObject target, Vector3 amount, float time)
    {
        Add(target, Kind.PunchPosition, amount, Hash("time", time));
    }

    private static void Add(GameObject target, Kind kind, Vector3 amount, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.amount = amount;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
    }

    private void Update()
    {
        if (stopped)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        if (!started)
        {
            // A tween replaces the running tweens of its kind on the object when it begins; one
            // still waiting out its delay is left to begin in its turn.
            foreach (iTween other in gameObject.GetComponents<iTween>())
            {
                if (other != this && other.kind == kind && other.started && !other.stopped)
                {
                    other.Stop();
                }
            }
            started = true;
            start = kind == Kind.Scale || kind == Kind.PunchScale ? transform.localScale
                : kind == Kind.Rotate ? transform.localEulerAngles : transform.localPosition;
        }

        float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        Apply(t);
        if (t >= 1f)
        {
            Stop();
        }
    }

    private void Apply(float t)
    {
        // A punch swings three times around its start, fading out, and is back at the start at t = 1.
        Vector3 shake = t < 1f ? amount * (Mathf.Sin(t * 6f * Mathf.PI) * (1f - t)) : Vector3.zero;
        switch (kind)
        {
            case Kind.Scale:
                transform.localScale = t < 1f ? Vector3.Lerp(start, amount, t) : amount;
                break;
            case Kind.Rotate:
                transform.localEulerAngles = start + amount * t;
                break;
            case Kind.PunchScale:
                transform.localScale = start + shake;
                break;
            case Kind.PunchPosition:
                transform.localPosition = start + shake;
                break;
        }
    }

    /// <summary>
    /// A punch stopped early puts the object back where it started.
    /// </summary>
    private void Stop()
    {
        if (started && (kind == Kind.PunchScale || kind == Kind.PunchPosition))
        {
            Apply(1f);
        }
        stopped = true;
        Destroy(this);
    }
}
