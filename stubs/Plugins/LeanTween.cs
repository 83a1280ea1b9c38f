// Stand-in for the LeanTween tweening plug-in: the calls the scripts make. A tween moves its target
// over its time, frame by frame, in scaled time; easing is linear.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { easeInOutBack, easeOutBack, easeInCubic }

public class LTDescr
{
    internal Transform target;
    internal bool scale;
    internal Vector3 from, to;
    internal float time, passed;

    /// <summary>
    /// LeanTween shapes the motion by this ease type or by the elastic ease; this stub ignores both
    /// and returns the tween unchanged.
    /// </summary>
    public LTDescr setEase(LeanTweenType easeType) { return this; }
    public LTDescr setEaseInOutElastic() { return this; }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(Transform target, bool scale, Vector3 to, float time)
    {
        if (!runner)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        // A new tween of the same kind replaces one still running on that target.
        runner.tweens.RemoveAll(t => t.target == target && t.scale == scale);
        // LeanTween itself keeps the earlier tween running alongside the new one until it is
        // cancelled.
        LTDescr tween = new LTDescr { target = target, scale = scale, from = scale ? target.localScale : target.localPosition, to = to, time = time };
        runner.tweens.Add(tween);
        return tween;
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) { return Add(rectTrans, false, to, time); }
    public static LTDescr move(RectTransform rectTrans, Vector2 to, float time) { return Add(rectTrans, false, to, time); }
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject.transform, false, to, time); }
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(gameObject.transform, true, to, time); }
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return Add(rectTrans, true, to, time); }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tween.target)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.passed += Time.deltaTime;
            float t = tween.time > 0 ? Mathf.Clamp01(tween.passed / tween.time) : 1;
            Vector3 value = Vector3.Lerp(tween.from, tween.to, t);
            if (tween.scale) tween.target.localScale = value;
            else tween.target.localPosition = value;
            if (t >= 1) tweens.Remove(tween);
        }
    }
}
