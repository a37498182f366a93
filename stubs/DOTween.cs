// Stand-in for DOTween (DG.Tweening): DOTween.To, the Transform/Image shortcuts the game calls, target-based
// DOKill/DOPause/DOPlay and the SetEase/SetDelay/OnComplete chain. Tweens advance once per engine frame
// (EngineHost.frameTick) by Time.deltaTime, are killed when their target is destroyed or their setter throws (as
// DOTween's safe mode), and are cleared on EngineHost.onReset. No type named Random here: the scripts import
// DG.Tweening beside UnityEngine, and a second Random would make their Random.Range calls ambiguous.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins { internal static class Namespace { } } // 命名空间要有类型才会出现在程序集中

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three eases exist in this stub, while DOTween's Ease has many more.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutExpo }

    public abstract class Tween
    {
        public object target;
        public float duration, delay;
        public Ease easeType = Ease.OutQuad;
        public TweenCallback onComplete;
        public float elapsed { get; internal set; }
        public bool isPlaying { get; internal set; } = true;
        public bool isActive { get; internal set; } = true;
        internal bool started;
        internal Func<Action<float>> setup; // 开始时取起点, 返回按进度(0..1, 已缓动)赋值的函数
        internal Action<float> apply;

        // 返回 false 表示补间结束
        internal bool Advance(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return true;
                dt = -delay;
                delay = 0;
            }
            if (!started) { started = true; apply = setup(); }
            elapsed += dt;
            if (elapsed < duration)
            {
                apply(DOTween.Evaluate(easeType, elapsed / duration));
                return true;
            }
            apply(1);
            Finish();
            return false;
        }

        void Finish()
        {
            isActive = false;
            onComplete?.Invoke();
        }

        public void Kill(bool complete = false)
        {
            if (!isActive) return;
            DOTween.tweens.Remove(this);
            if (complete)
            {
                if (!started) { started = true; apply = setup(); }
                apply(1);
                Finish();
            }
            isActive = false;
        }
        public void Pause() { isPlaying = false; }
        public void Play() { isPlaying = true; }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.frameTick += Update;
            EngineHost.onReset += () => tweens.Clear();
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.isActive || !t.isPlaying) continue;
                if (t.target is UnityEngine.Object o && !o) { t.Kill(); continue; }
                bool alive;
                try { alive = t.Advance(Time.deltaTime); }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween safe mode: tween killed: " + e.Message);
                    t.Kill();
                    continue;
                }
                if (!alive) tweens.Remove(t);
            }
        }

        internal static Tweener Add(object target, float duration, Func<Action<float>> setup)
        {
            var t = new Tweener { target = target, duration = duration, setup = setup };
            tweens.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(null, duration, () => { int a = getter(); return p => setter((int)Math.Round(a + (endValue - a) * (double)p)); });
        }
        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray()) if (Equals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }
        public static int Pause(object target) { return ForTarget(target, t => t.Pause()); }
        public static int Play(object target) { return ForTarget(target, t => t.Play()); }

        static int ForTarget(object target, Action<Tween> act)
        {
            int n = 0;
            foreach (var t in tweens) if (t.isActive && Equals(t.target, target)) { act(t); n++; }
            return n;
        }

        public static float Evaluate(Ease ease, float t)
        {
            t = Mathf.Clamp01(t);
            if (ease == Ease.Linear) return t;
            if (ease == Ease.OutExpo) return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
            return 1 - (1 - t) * (1 - t); // OutQuad, DOTween 的默认缓动
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here; DOTween rounds the tweened values to integers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, duration, () => { var a = target.position; return p => target.position = a + (endValue - a) * p; });
        }
        /// <summary>
        /// snapping is ignored here as well, where DOTween would round the x value to an integer.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, duration, () =>
            {
                float a = target.position.x;
                return p => { var v = target.position; v.x = a + (endValue - a) * p; target.position = v; };
            });
        }
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOPause(this Component target) { return DOTween.Pause(target); }
        public static int DOPlay(this Component target) { return DOTween.Play(target); }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Mathf.Clamp01(endValue);
            return DOTween.Add(target, duration, () => { float a = target.fillAmount; return p => target.fillAmount = a + (endValue - a) * p; });
        }
    }
}
