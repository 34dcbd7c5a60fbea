// Replacement for the LeanTween tween library, in scaled time; its tweens are driven as iTween's.
using System;
using UnityEngine;

public enum LeanTweenType { linear, easeInBack, easeSpring }

public class LTDescr : iTween
{
    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = Ease(easeType.ToString());
        return this;
    }
}

public static class LeanTween
{
    static LTDescr Add(GameObject gameObject, float time, Action<float> apply)
    {
        // Each tween is a component added to the tweened object in this stub, unlike LeanTween,
        // which keeps its tweens in a pool of its own.
        LTDescr tween = gameObject.AddComponent<LTDescr>();
        tween.time = time;
        tween.apply = apply;
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        Add(gameObject, time, p => callOnUpdate(from + (to - from) * p));

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time) =>
        Add(gameObject, time, p => callOnUpdate(Color.Lerp(from, to, p)));

    static LTDescr Vector(GameObject gameObject, Vector3 to, float time, Func<Transform, Vector3> get, Action<Transform, Vector3> set)
    {
        Transform t = gameObject.transform;
        Vector3 from = get(t);
        return Add(gameObject, time, p => set(t, Vector3.Lerp(from, to, p)));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Vector(gameObject, to, time, t => t.position, (t, v) => t.position = v);
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => Vector(gameObject, to, time, t => t.localPosition, (t, v) => t.localPosition = v);
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Vector(gameObject, to, time, t => t.localScale, (t, v) => t.localScale = v);

    // Turns to the given Euler angles.
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Quaternion from = t.localRotation;
        return Add(gameObject, time, p => t.localRotation = Quaternion.Lerp(from, Quaternion.Euler(to), p));
    }
}
