// Stand-in for Holoville's HOTween: a small working replacement. Tweens move the named properties or
// fields of their target, each frame by Time.deltaTime, driven by a behaviour on a hidden object.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween
    {
        static Runner runner;

        public static Tweener To(object target, float seconds, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, seconds, parms);
            add(tweener);
            return tweener;
        }

        internal static void add(Tween tween)
        {
            if (!runner)
            {
                runner = new GameObject("HOTween").AddComponent<Runner>();
            }
            runner.tweens.Add(tween);
        }

        internal static void remove(Tween tween)
        {
            runner.tweens.Remove(tween);
        }

        class Runner : MonoBehaviour
        {
            internal readonly List<Tween> tweens = new List<Tween>();

            void Update()
            {
                foreach (Tween tween in tweens.ToArray())
                {
                    if (!tween.step(Time.deltaTime))
                    {
                        tweens.Remove(tween);
                    }
                }
            }
        }
    }

    public abstract class Tween
    {
        internal abstract bool step(float seconds);
    }

    public class Tweener : Tween
    {
        readonly object target;
        readonly float duration;
        readonly TweenParms parms;
        object[] from;
        float elapsed;
        bool killed;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
        }

        public void Kill()
        {
            killed = true;
        }

        internal void rewind()
        {
            elapsed = 0;
        }

        internal override bool step(float seconds)
        {
            if (killed)
            {
                return false;
            }
            elapsed += seconds;
            if (elapsed < parms.delay)
            {
                return true;
            }
            if (from == null)
            {
                from = new object[parms.props.Count];
                for (int i = 0; i < from.Length; i++)
                {
                    from[i] = get(parms.props[i].Key);
                }
            }
            float t = duration > 0 ? Math.Min((elapsed - parms.delay) / duration, 1) : 1;
            float eased = ease(t);
            for (int i = 0; i < from.Length; i++)
            {
                set(parms.props[i].Key, lerp(from[i], parms.props[i].Value, eased));
            }
            if (parms.onUpdate != null)
            {
                parms.onUpdate();
            }
            if (t < 1)
            {
                return true;
            }
            if (parms.onComplete != null)
            {
                parms.onComplete();
            }
            if (parms.onCompleteWithEvent != null)
            {
                parms.onCompleteWithEvent(new TweenEvent());
            }
            return false;
        }

        object get(string name)
        {
            PropertyInfo property = target.GetType().GetProperty(name);
            return property != null ? property.GetValue(target) : target.GetType().GetField(name).GetValue(target);
        }

        void set(string name, object value)
        {
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property != null)
            {
                property.SetValue(target, value);
            }
            else
            {
                target.GetType().GetField(name).SetValue(target, value);
            }
        }

        float ease(float t)
        {
            float s = parms.overshoot;
            switch (parms.easeType)
            {
                case EaseType.EaseInQuad:
                    return t * t;
                case EaseType.EaseOutQuad:
                    return t * (2 - t);
                case EaseType.EaseInCubic:
                    return t * t * t;
                case EaseType.EaseInQuart:
                    return t * t * t * t;
                case EaseType.EaseOutQuart:
                    return 1 - MathF.Pow(1 - t, 4);
                case EaseType.EaseOutSine:
                    return MathF.Sin(t * MathF.PI / 2);
                case EaseType.EaseInBack:
                    return t * t * ((s + 1) * t - s);
                case EaseType.EaseOutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default:
                    return t;
            }
        }

        static object lerp(object a, object b, float t)
        {
            if (a is Vector3)
            {
                Vector3 u = (Vector3)a, v = (Vector3)b;
                return u + (v - u) * t;
            }
            if (a is Color)
            {
                Color u = (Color)a, v = (Color)b;
                return new Color(u.r + (v.r - u.r) * t, u.g + (v.g - u.g) * t, u.b + (v.b - u.b) * t, u.a + (v.a - u.a) * t);
            }
            if (a is Rect)
            {
                Rect u = (Rect)a, v = (Rect)b;
                return new Rect(u.x + (v.x - u.x) * t, u.y + (v.y - u.y) * t, u.width + (v.width - u.width) * t, u.height + (v.height - u.height) * t);
            }
            // Any other type is cast to Quaternion, so tweening a float, int or Vector2 throws
            // InvalidCastException in this stub, whereas HOTween tweens those types.
            Quaternion p = (Quaternion)a, q = (Quaternion)b;
            float sign = p.x * q.x + p.y * q.y + p.z * q.z + p.w * q.w < 0 ? -1 : 1;
            Quaternion r = new Quaternion(p.x + (sign * q.x - p.x) * t, p.y + (sign * q.y - p.y) * t, p.z + (sign * q.z - p.z) * t, p.w + (sign * q.w - p.w) * t);
            float length = MathF.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
            return new Quaternion(r.x / length, r.y / length, r.z / length, r.w / length);
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tweener> tweeners = new List<Tweener>();
        readonly int loops;
        int current, played;
        bool playing;

        public Sequence(SequenceParms parms)
        {
            loops = parms.loops;
            HOTween.add(this);
        }

        public void Append(Tweener tweener)
        {
            HOTween.remove(tweener);
            tweeners.Add(tweener);
        }

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        internal override bool step(float seconds)
        {
            if (!playing || tweeners[current].step(seconds) || ++current < tweeners.Count)
            {
                return true;
            }
            current = 0;
            foreach (Tweener tweener in tweeners)
            {
                tweener.rewind();
            }
            return loops < 0 || ++played < loops;
        }
    }

    public class SequenceParms
    {
        internal int loops = 1;

        public SequenceParms Loops(int loops)
        {
            this.loops = loops;
            return this;
        }
    }

    public class TweenParmsBase
    {
        internal Action<TweenEvent> onCompleteWithEvent;

        public TweenParms OnComplete(Action<TweenEvent> callback)
        {
            onCompleteWithEvent = callback;
            return (TweenParms)this;
        }
    }

    public class TweenParms : TweenParmsBase
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType easeType = EaseType.EaseOutQuad;
        internal float overshoot = 1.70158f;
        internal float delay;
        internal Action onUpdate, onComplete;

        public TweenParms Prop(string name, object endValue)
        {
            props.Add(new KeyValuePair<string, object>(name, endValue));
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            this.easeType = easeType;
            return this;
        }

        public TweenParms Ease(EaseType easeType, float overshoot)
        {
            this.overshoot = overshoot;
            return Ease(easeType);
        }

        public TweenParms Delay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public TweenParms OnUpdate(Action callback)
        {
            onUpdate = callback;
            return this;
        }

        public TweenParms OnComplete(Action callback)
        {
            onComplete = callback;
            return this;
        }
    }

    /// <summary>
    /// Lists only part of HOTween's ease types; in-out, sine-in, elastic and bounce eases, among
    /// others, are absent here.
    /// </summary>
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInCubic,
        EaseInQuart,
        EaseOutQuart,
        EaseInBack,
        EaseOutBack,
        EaseOutSine
    }
}

namespace Holoville.HOTween.Core
{
    /// <summary>
    /// Carries no data in this stub, unlike HOTween's TweenEvent, which gives the callback its
    /// tween and parameters.
    /// </summary>
    public class TweenEvent
    {
    }
}
