// Replacement for the iTween tween library: each tween is a component added to its target that
// drives itself each frame, in scaled time unless "ignoretimescale" is set, then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    internal float time = 1, elapsed;
    internal bool ignoreTimeScale;
    internal Func<float, float> ease = Ease(null);
    // Given how far the tween has gone, eased: 0 at the start, 1 at the end.
    internal Action<float> apply;

    internal void Update()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = time <= 0 ? 1 : Math.Min(elapsed / time, 1);
        apply(t >= 1 ? 1 : ease(t));
        if (t >= 1) Destroy(this);
    }

    internal static Func<float, float> Ease(string name)
    {
        switch (name)
        {
            case "easeInCubic": return t => t * t * t;
            case "easeInBack": return t => t * t * (2.7f * t - 1.7f);
            case "easeSpring": return t => 1 - (float)(Math.Cos(t * Math.PI * 2.5) * Math.Exp(-5 * t));
            default: return t => t;
        }
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    static float Get(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    static void Add(GameObject target, Hashtable args, Action<float> apply)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.time = Get(args, "time", 1);
        tween.ignoreTimeScale = args["ignoretimescale"] is bool b && b;
        tween.ease = Ease(args["easetype"] as string);
        tween.apply = apply;
    }

    static void Add(GameObject target, float time, Action<float> apply) => Add(target, Hash("time", time), apply);

    // Tweens x, y and z of a vector; an axis left out of args stays. "from" starts at the given
    // values and goes back to the present ones.
    static void Vector(GameObject target, Hashtable args, bool from, Func<Vector3> get, Action<Vector3> set)
    {
        Vector3 now = get(), given = new Vector3(Get(args, "x", now.x), Get(args, "y", now.y), Get(args, "z", now.z));
        Vector3 a = from ? given : now, b = from ? now : given;
        set(a);
        Add(target, args, p => set(Vector3.Lerp(a, b, p)));
    }

    static void Move(GameObject target, Hashtable args, bool from)
    {
        Transform t = target.transform;
        if (args["islocal"] is bool local && local) Vector(target, args, from, () => t.localPosition, v => t.localPosition = v);
        else Vector(target, args, from, () => t.position, v => t.position = v);
    }

    public static void MoveFrom(GameObject target, Hashtable args) => Move(target, args, true);
    public static void MoveTo(GameObject target, Hashtable args) => Move(target, args, false);
    public static void ScaleFrom(GameObject target, Hashtable args) => Vector(target, args, true, () => target.transform.localScale, v => target.transform.localScale = v);
    public static void ScaleTo(GameObject target, Hashtable args) => Vector(target, args, false, () => target.transform.localScale, v => target.transform.localScale = v);

    // Sends the value, from "from" to "to", to the target's method named by "onupdate".
    public static void ValueTo(GameObject target, Hashtable args)
    {
        float from = Get(args, "from", 0), to = Get(args, "to", 0);
        Add(target, args, p => target.SendMessage((string)args["onupdate"], from + (to - from) * p));
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Transform t = target.transform;
        Vector3 start = t.localScale;
        Add(target, time, p => t.localScale = start + amount * (float)(Math.Sin(p * Math.PI * 4) * (1 - p)));
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Transform t = target.transform;
        Vector3 start = t.position;
        Add(target, time, p => t.position = start + Vector3.Scale(amount, new Vector3((float)Math.Sin(p * 97), (float)Math.Sin(p * 89), (float)Math.Sin(p * 83))) * (1 - p));
    }

    public static void AudioTo(GameObject target, float volume, float pitch, float time)
    {
        AudioSource source = target.GetComponent<AudioSource>();
        float start = source.volume;
        Add(target, time, p => source.volume = start + (volume - start) * p);
    }
}
