// Stand-in for the iTween tween library: MoveTo, ScaleTo and RotateTo over "time" after "delay", with
// loopType and onComplete, as src/ calls them. Every easeType is accepted and runs as a linear curve.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear, spring, easeInBounce, easeInOutBounce, easeOutElastic
    }

    public enum LoopType
    {
        none, loop, pingPong
    }

    string kind;
    Hashtable args;
    float elapsed;
    bool isPaused;
    bool isStarted;
    Vector3 from;
    Vector3 to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, "rotate", args);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            Destroy(tween);
        }
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.isPaused = true;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.isPaused = false;
        }
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.kind == kind)
            {
                Destroy(running);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
    }

    float Number(string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    bool isLocal
    {
        get { return args.ContainsKey("islocal") && (bool)args["islocal"]; }
    }

    Vector3 Value
    {
        get
        {
            if (kind == "scale")
            {
                return transform.localScale;
            }
            if (kind == "rotate")
            {
                return transform.eulerAngles;
            }
            return isLocal ? transform.localPosition : transform.position;
        }
        set
        {
            if (kind == "scale")
            {
                transform.localScale = value;
            }
            else if (kind == "rotate")
            {
                // Rotation ignores islocal in this stub and always sets world eulerAngles, whereas
                // iTween's RotateTo turns localEulerAngles when islocal is true.
                transform.eulerAngles = value;
            }
            else if (isLocal)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }

    void Update()
    {
        if (isPaused)
        {
            return;
        }
        elapsed += Engine.frameTime;
        float delay = Number("delay", 0f);
        if (elapsed < delay)
        {
            return;
        }
        if (!isStarted)
        {
            isStarted = true;
            from = Value;
            // Only the x, y and z keys set the end here, and any axis not given keeps its start
            // value; iTween also reads the position key of MoveTo, the scale key of ScaleTo and
            // the rotation key of RotateTo, which this stub ignores.
            to = new Vector3(Number("x", from.x), Number("y", from.y), Number("z", from.z));
        }
        float time = Number("time", 1f);
        float legs = (elapsed - delay) / time;
        LoopType loop = args.ContainsKey("looptype") ? (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString()) : LoopType.none;
        if (loop == LoopType.none)
        {
            Value = Vector3.Lerp(from, to, Math.Min(legs, 1f));
            if (legs >= 1f)
            {
                Destroy(this);
                string message = args.ContainsKey("oncomplete") ? (string)args["oncomplete"] : string.Empty;
                if (message != string.Empty)
                {
                    GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
                    receiver.SendMessage(message);
                }
            }
            return;
        }
        float part = legs - (float)Math.Floor(legs);
        bool back = loop == LoopType.pingPong && ((int)Math.Floor(legs)) % 2 == 1;
        Value = Vector3.Lerp(from, to, back ? 1f - part : part);
    }
}

