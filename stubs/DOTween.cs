// Stand-in for the DOTween tween library: tweens move their values on the engine's clock, with
// easing, OnComplete, sequences, DOKill and KillAll.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public delegate void TweenCallback();

public delegate T DOGetter<T>();

public delegate void DOSetter<T>(T value);

/// <summary>
/// Only two eases exist here, where DOTween has many; Tweener.Run applies OutQuad as t(2−t) and
/// OutBack with a 1.70158 overshoot.
/// </summary>
public enum Ease
{
    OutQuad,
    OutBack,
}

public class Tween
{
    internal object mTarget;
    internal Ease mEase = Ease.OutQuad;
    internal TweenCallback mOnComplete;

    public Tween SetEase(Ease ease)
    {
        mEase = ease;
        return this;
    }

    public Tween OnComplete(TweenCallback action)
    {
        mOnComplete = action;
        return this;
    }

    // Advances the tween; hands back the time left over once it has ended, or -1 while it runs.
    internal virtual float Run(float deltaTime)
    {
        return deltaTime;
    }

    internal float End(float leftOver)
    {
        if (mOnComplete != null)
            mOnComplete();
        return leftOver;
    }
}

public class Tweener : Tween
{
    float mDuration;
    float mElapsed;
    bool mStarted;
    Action mBegin;
    Action<float> mApply;

    internal Tweener(object target, float duration, Action begin, Action<float> apply)
    {
        mTarget = target;
        mDuration = duration;
        mBegin = begin;
        mApply = apply;
    }

    internal override float Run(float deltaTime)
    {
        if (!mStarted)
        {
            mStarted = true;
            mBegin();
        }
        mElapsed += deltaTime;
        float t = mDuration > 0 ? Math.Min(1, mElapsed / mDuration) : 1;
        if (mEase == Ease.OutQuad)
            t = t * (2 - t);
        else if (mEase == Ease.OutBack)
            t = (t - 1) * (t - 1) * (2.70158f * (t - 1) + 1.70158f) + 1;
        mApply(t);
        return mElapsed < mDuration ? -1 : End(mElapsed - mDuration);
    }
}

public class Sequence : Tween
{
    List<Tween> mParts = new List<Tween>();

    public Sequence Append(Tween t)
    {
        DOTween.sTweens.Remove(t);
        mParts.Add(t);
        return this;
    }

    internal override float Run(float deltaTime)
    {
        while (mParts.Count > 0)
        {
            deltaTime = mParts[0].Run(deltaTime);
            if (deltaTime < 0)
                return -1;
            mParts.RemoveAt(0);
        }
        return End(deltaTime);
    }
}

public static class DOTween
{
    internal static List<Tween> sTweens = new List<Tween>();

    internal static Tweener Add(Tweener t)
    {
        sTweens.Add(t);
        return t;
    }

    public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
    {
        float from = 0;
        return Add(new Tweener(null, duration, () => { from = getter().a; }, t =>
        {
            Color c = getter();
            c.a = from + (endValue - from) * t;
            setter(c);
        }));
    }

    public static Sequence Sequence()
    {
        Sequence s = new Sequence();
        sTweens.Add(s);
        return s;
    }

    // The game only kills without completing.
    public static int KillAll(bool complete)
    {
        int count = sTweens.Count;
        sTweens.Clear();
        return count;
    }

    /// <summary>
    /// DOTween updates its tweens on its own each frame; here they move only when this is called,
    /// and a tween killed during the pass is skipped.
    /// </summary>
    internal static void Tick(float deltaTime)
    {
        foreach (Tween t in sTweens.ToArray())
            if (sTweens.Contains(t) && t.Run(deltaTime) >= 0)
                sTweens.Remove(t);
    }
}

public static class ShortcutExtensions
{
    public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
    {
        Vector3 from = endValue;
        return DOTween.Add(new Tweener(target, duration, () => { from = target.position; }, t => { target.position = Vector3.LerpUnclamped(from, endValue, t); }));
    }

    public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
    {
        Vector3 from = endValue;
        return DOTween.Add(new Tweener(target, duration, () => { from = target.localPosition; }, t => { target.localPosition = Vector3.LerpUnclamped(from, endValue, t); }));
    }

    public static int DOKill(this Component target)
    {
        return DOTween.sTweens.RemoveAll(t => t.mTarget == (object)target);
    }
}
