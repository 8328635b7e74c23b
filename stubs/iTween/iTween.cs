// Stands in for iTween, the tween library. Written from the game's calls: each MoveTo, ScaleTo,
// ColorTo or ValueTo adds one iTween component to the target GameObject, which moves the value
// a step each frame in Update from Time.deltaTime and removes itself when done.
// Keys read (case-insensitive): time (default 1 s), delay, easetype (default easeOutExpo),
// looptype (none, loop, pingPong), islocal, ignoretimescale, includechildren (ColorTo),
// position / x / y / z (MoveTo), scale / x / y / z (ScaleTo), color / r / g / b / a (ColorTo),
// from / to (ValueTo); onstart, onupdate, oncomplete are sent by SendMessage to onstarttarget,
// onupdatetarget, oncompletetarget (default: the tweened object) with onstartparams,
// onupdateparams, oncompleteparams if given (ValueTo's onupdate gets the current value).
// A tween of time 0 ends on its first frame; a looping tween never completes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCubic, easeOutExpo, easeOutBack }

    public enum LoopType { none, loop, pingPong }

    // ---- static API --------------------------------------------------------------------

    /// <summary>Builds the argument table from key, value, key, value...</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash needs key/value pairs; the last key has no value.");
            return table;
        }
        for (int i = 0; i < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color); }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    /// <summary>Stops every tween on the object; they send nothing more.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.Halt();
    }

    /// <summary>Stops the tweens of one kind on the object: "ScaleTo" (or "scale"), "MoveTo", "ColorTo", "ValueTo".</summary>
    public static void Stop(GameObject target, string type)
    {
        if (target == null) return;
        string wanted = (type ?? string.Empty).ToLowerInvariant();
        if (wanted.EndsWith("to")) wanted = wanted.Substring(0, wanted.Length - 2);
        foreach (iTween tween in target.GetComponents<iTween>())
            if (tween._kind.ToString().ToLowerInvariant() == wanted)
                tween.Halt();
    }

    // ---- one tween ---------------------------------------------------------------------

    private enum Kind { Move, Scale, Color, Value }

    private Kind _kind;
    private Hashtable _args;          // the caller's table, copied with lower-case keys
    private float _time;
    private float _delayLeft;
    private EaseType _easeType;
    private LoopType _loopType;
    private bool _isLocal;
    private bool _ignoreTimeScale;
    private float _lastRealtime;

    private bool _started;            // delay over, start values taken, onstart sent
    private bool _done;               // completed or stopped: nothing more happens
    private float _elapsed;           // seconds since start, kept within one loop period

    // start and end values
    private Vector3 _fromVector, _toVector;
    private float _fromValue, _toValue, _currentValue;
    private Renderer[] _renderers;
    private Color[] _fromColors, _toColors;

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null)
        {
            Debug.LogError("iTween: " + kind + " on a missing GameObject.");
            return;
        }

        // A new tween of a kind replaces the one of the same kind running on the object.
        foreach (iTween running in target.GetComponents<iTween>())
            if (running._kind == kind)
                running.Halt();

        iTween tween = target.AddComponent<iTween>();
        tween.Setup(kind, args);
    }

    private void Setup(Kind kind, Hashtable args)
    {
        _kind = kind;
        _args = new Hashtable();
        if (args != null)
            foreach (DictionaryEntry entry in args)
                _args[entry.Key is string key ? key.ToLowerInvariant() : entry.Key] = entry.Value;

        _time = Has("time") ? ToFloat(_args["time"]) : 1f;
        _delayLeft = Has("delay") ? ToFloat(_args["delay"]) : 0f;
        _easeType = Has("easetype") ? ToEnum<EaseType>(_args["easetype"], EaseType.easeOutExpo) : EaseType.easeOutExpo;
        _loopType = Has("looptype") ? ToEnum<LoopType>(_args["looptype"], LoopType.none) : LoopType.none;
        _isLocal = Has("islocal") && ToBool(_args["islocal"]);
        _ignoreTimeScale = Has("ignoretimescale") && ToBool(_args["ignoretimescale"]);
        _lastRealtime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        if (_done) return;

        float step;
        if (_ignoreTimeScale)
        {
            step = Time.realtimeSinceStartup - _lastRealtime;
            _lastRealtime = Time.realtimeSinceStartup;
        }
        else
        {
            step = Time.deltaTime;
        }

        if (!_started)
        {
            if (_delayLeft > 0f)
            {
                _delayLeft -= step;
                if (_delayLeft > 0f) return;
                step = -_delayLeft;   // the part of this frame left after the delay
                _delayLeft = 0f;
            }
            Begin();
            if (_done) return;       // stopped by its own onstart
        }

        if (_time <= 0f)
        {
            Apply(1f);
            Complete();
            return;
        }

        _elapsed += step;

        if (_loopType == LoopType.none)
        {
            if (_elapsed >= _time)
            {
                Apply(1f);
                Complete();
                return;
            }
            Apply(Ease(_elapsed / _time));
        }
        else if (_loopType == LoopType.loop)
        {
            _elapsed %= _time;
            Apply(Ease(_elapsed / _time));
        }
        else
        {
            // pingPong: forward in the first half of a 2*time period, back in the second.
            _elapsed %= 2f * _time;
            float p = _elapsed < _time ? _elapsed / _time : 2f - _elapsed / _time;
            Apply(Ease(p));
        }
        SendUpdate();
    }

    private void Halt()
    {
        if (_done) return;
        _done = true;
        Destroy(this);
    }

    // Takes the start values (after the delay, as the object is then) and the end values.
    private void Begin()
    {
        _started = true;
        switch (_kind)
        {
            case Kind.Move:
                _fromVector = _isLocal ? transform.localPosition : transform.position;
                _toVector = TargetVector("position", _fromVector);
                break;
            case Kind.Scale:
                _fromVector = transform.localScale;
                _toVector = TargetVector("scale", _fromVector);
                break;
            case Kind.Color:
                bool children = !Has("includechildren") || ToBool(_args["includechildren"]);
                _renderers = children ? GetComponentsInChildren<Renderer>() : GetComponents<Renderer>();
                _fromColors = new Color[_renderers.Length];
                _toColors = new Color[_renderers.Length];
                for (int i = 0; i < _renderers.Length; i++)
                {
                    _fromColors[i] = _renderers[i].material.color;
                    _toColors[i] = TargetColor(_fromColors[i]);
                }
                break;
            case Kind.Value:
                _fromValue = Has("from") ? ToFloat(_args["from"]) : 0f;
                _toValue = Has("to") ? ToFloat(_args["to"]) : 0f;
                break;
        }
        Send("onstart", "onstarttarget", "onstartparams", null, false);
    }

    // The end vector: a whole "position"/"scale" (Vector3 or Transform), then x, y, z each
    // overriding its axis; an axis not named keeps its start value.
    private Vector3 TargetVector(string wholeKey, Vector3 start)
    {
        Vector3 end = start;
        if (Has(wholeKey))
        {
            object whole = _args[wholeKey];
            if (whole is Vector3 v) end = v;
            else if (whole is Transform t)
                end = _kind == Kind.Scale ? t.localScale : (_isLocal ? t.localPosition : t.position);
        }
        if (Has("x")) end.x = ToFloat(_args["x"]);
        if (Has("y")) end.y = ToFloat(_args["y"]);
        if (Has("z")) end.z = ToFloat(_args["z"]);
        return end;
    }

    private Color TargetColor(Color start)
    {
        Color end = start;
        if (Has("color") && _args["color"] is Color c) end = c;
        if (Has("r")) end.r = ToFloat(_args["r"]);
        if (Has("g")) end.g = ToFloat(_args["g"]);
        if (Has("b")) end.b = ToFloat(_args["b"]);
        if (Has("a")) end.a = ToFloat(_args["a"]);
        return end;
    }

    // Sets the tweened value at eased progress e (0 = start, 1 = end; easeOutBack overshoots).
    private void Apply(float e)
    {
        switch (_kind)
        {
            case Kind.Move:
                if (_isLocal) transform.localPosition = Between(_fromVector, _toVector, e);
                else transform.position = Between(_fromVector, _toVector, e);
                break;
            case Kind.Scale:
                transform.localScale = Between(_fromVector, _toVector, e);
                break;
            case Kind.Color:
                for (int i = 0; i < _renderers.Length; i++)
                {
                    if (_renderers[i] == null) continue;
                    Color a = _fromColors[i], b = _toColors[i];
                    _renderers[i].material.color = new Color(
                        a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e,
                        a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
                }
                break;
            case Kind.Value:
                _currentValue = _fromValue + (_toValue - _fromValue) * e;
                break;
        }
    }

    private static Vector3 Between(Vector3 a, Vector3 b, float e)
    {
        return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
    }

    private void Complete()
    {
        SendUpdate();
        _done = true;
        Destroy(this);
        Send("oncomplete", "oncompletetarget", "oncompleteparams", null, false);
    }

    private void SendUpdate()
    {
        if (_kind == Kind.Value)
            Send("onupdate", "onupdatetarget", "onupdateparams", _currentValue, true);
        else
            Send("onupdate", "onupdatetarget", "onupdateparams", null, false);
    }

    // Sends the named callback by message to its target (default: this object), with the
    // params key's value if given, else with the tween's own value (ValueTo's onupdate).
    private void Send(string callbackKey, string targetKey, string paramsKey, object ownValue, bool hasOwnValue)
    {
        if (!Has(callbackKey)) return;
        string method = _args[callbackKey] as string;
        if (string.IsNullOrEmpty(method)) return;

        GameObject target = Has(targetKey) ? _args[targetKey] as GameObject : gameObject;
        if (target == null) return;

        object value = Has(paramsKey) ? _args[paramsKey] : (hasOwnValue ? ownValue : null);
        target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    // ---- easing ------------------------------------------------------------------------

    private float Ease(float p)
    {
        switch (_easeType)
        {
            case EaseType.linear:
                return p;
            case EaseType.easeInCubic:
                return p * p * p;
            case EaseType.easeOutExpo:
                return p >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * p);
            case EaseType.easeOutBack:
                const float s = 1.70158f;
                float q = p - 1f;
                return q * q * ((s + 1f) * q + s) + 1f;
            default:
                return p;
        }
    }

    // ---- argument reading --------------------------------------------------------------

    private bool Has(string key)
    {
        return _args.ContainsKey(key);
    }

    private static float ToFloat(object value)
    {
        return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    private static bool ToBool(object value)
    {
        return value is bool b ? b : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
    }

    private static T ToEnum<T>(object value, T fallback) where T : struct
    {
        if (value is T t) return t;
        if (value is string s && Enum.TryParse(s, true, out T parsed)) return parsed;
        return fallback;
    }
}
