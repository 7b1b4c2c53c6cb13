// Stand-in for the DOTween tweening library: sequences and the shortcut extensions the game
// calls, moving values frame by frame from their value at the tween's start.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal TweenCallback m_OnComplete;
        internal bool m_Over;
        internal float m_Elapsed;

        internal abstract float Duration { get; }
        internal abstract bool Alive { get; }

        /// <summary>
        /// Moves the tween to the given time since its start; at the end it completes once.
        /// </summary>
        internal abstract void Goto(float _time);

        internal void Complete()
        {
            m_Over = true;
            m_OnComplete?.Invoke();
        }

        public void Kill(bool _complete = false)
        {
            m_Over = true;
            DOTween.s_Tweens.Remove(this);
        }
    }

    public sealed class Tweener : Tween
    {
        private float m_Duration;
        private Object m_Target;
        private System.Func<System.Action<float>> m_Begin;
        private System.Action<float> m_Apply;

        internal Tweener(Object _target, float _duration, System.Func<System.Action<float>> _begin)
        {
            m_Target = _target;
            m_Duration = _duration;
            m_Begin = _begin;
            DOTween.s_Tweens.Add(this);
        }

        internal override float Duration { get { return m_Duration; } }
        internal override bool Alive { get { return m_Target; } }

        internal override void Goto(float _time)
        {
            if (m_Over || !Alive)
            {
                return;
            }
            m_Apply = m_Apply ?? m_Begin();
            float progress = m_Duration <= 0 ? 1 : Mathf.Clamp01(_time / m_Duration);
            m_Apply(progress);
            if (progress >= 1)
            {
                Complete();
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();
        private float m_LastStart;

        internal Sequence()
        {
            DOTween.s_Tweens.Add(this);
        }

        internal override float Duration { get { return m_Items.Count == 0 ? 0 : m_Items.Max(i => i.Key + i.Value.Duration); } }
        internal override bool Alive { get { return true; } }

        public Sequence Append(Tween _tween)
        {
            return Insert(Duration, _tween);
        }

        public Sequence Join(Tween _tween)
        {
            return Insert(m_LastStart, _tween);
        }

        /// <summary>
        /// A sequence that is already over leaves the tween to play by itself.
        /// </summary>
        private Sequence Insert(float _start, Tween _tween)
        {
            if (!m_Over)
            {
                DOTween.s_Tweens.Remove(_tween);
                m_Items.Add(new KeyValuePair<float, Tween>(_start, _tween));
                m_LastStart = _start;
            }
            return this;
        }

        internal override void Goto(float _time)
        {
            foreach (KeyValuePair<float, Tween> item in m_Items.ToList())
            {
                if (_time >= item.Key && !item.Value.m_Over)
                {
                    item.Value.Goto(_time - item.Key);
                }
            }
            if (_time >= Duration && !m_Over)
            {
                Complete();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T _tween, TweenCallback _action) where T : Tween
        {
            _tween.m_OnComplete = _action;
            return _tween;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> s_Tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Update(float _deltaTime)
        {
            foreach (Tween tween in s_Tweens.ToList())
            {
                if (!tween.Alive)
                {
                    tween.Kill();
                    continue;
                }
                tween.m_Elapsed += _deltaTime;
                EngineLoop.Guard(() => tween.Goto(tween.m_Elapsed));
                if (tween.m_Over)
                {
                    s_Tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// A tween that reads the value at its start and moves it to the end value.
        /// </summary>
        private static Tweener To<T>(Object _target, float _duration, System.Func<T> _getter, System.Action<T> _setter, System.Func<T, float, T> _lerp)
        {
            return new Tweener(_target, _duration, () =>
            {
                T from = _getter();
                return t => _setter(_lerp(from, t));
            });
        }

        public static Tweener DOMove(this Transform _target, Vector3 _endValue, float _duration, bool _snapping = false)
        {
            return To(_target, _duration, () => _target.position, v => _target.position = v, (from, t) => Vector3.Lerp(from, _endValue, t));
        }

        public static Tweener DORotate(this Transform _target, Vector3 _endValue, float _duration, RotateMode _mode = RotateMode.Fast)
        {
            return To(_target, _duration, () => _target.eulerAngles, v => _target.eulerAngles = v, (from, t) => Vector3.Lerp(from, _endValue, t));
        }

        public static Tweener DOScale(this Transform _target, Vector3 _endValue, float _duration)
        {
            return To(_target, _duration, () => _target.localScale, v => _target.localScale = v, (from, t) => Vector3.Lerp(from, _endValue, t));
        }

        public static Tweener DOJump(this Transform _target, Vector3 _endValue, float _jumpPower, int _numJumps, float _duration)
        {
            return To(_target, _duration, () => _target.position, v => _target.position = v, (from, t) =>
            {
                float hop = (t * _numJumps) % 1;
                return Vector3.Lerp(from, _endValue, t) + Vector3.up * (_jumpPower * 4 * hop * (1 - hop));
            });
        }

        public static Tweener DOFade(this CanvasGroup _target, float _endValue, float _duration)
        {
            return To(_target, _duration, () => _target.alpha, v => _target.alpha = v, (from, t) => Mathf.Lerp(from, _endValue, t));
        }

        public static Tweener DOFade(this Material _target, float _endValue, float _duration)
        {
            return To(_target, _duration, () => _target.color.a, v => _target.color.a = v, (from, t) => Mathf.Lerp(from, _endValue, t));
        }

        public static Tweener DOColor(this Graphic _target, Color _endValue, float _duration)
        {
            return To(_target, _duration, () => _target.color, v => _target.color = v, (from, t) => Color.Lerp(from, _endValue, t));
        }

        public static Tweener DONormalizedPos(this ScrollRect _target, Vector2 _endValue, float _duration)
        {
            return To(_target, _duration, () => _target.normalizedPosition, v => _target.normalizedPosition = v, (from, t) => Vector2.Lerp(from, _endValue, t));
        }
    }
}
