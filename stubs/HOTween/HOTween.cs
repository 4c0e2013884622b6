// Stand-in for HOTween (Holoville.HOTween): makes, completes and kills tweens, and advances them each frame from a hidden MonoBehaviour.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// A tween or sequence that HOTween advances each frame.
    /// </summary>
    internal interface ITweenPart
    {
        bool removed { get; set; }
        void Update(float p_deltaTime);
    }

    /// <summary>
    /// Tweens start on the frame they are made and advance by Time.deltaTime each frame; their
    /// finish callbacks run in the order the tweens were made. A tween whose target has been
    /// destroyed is dropped without its callback.
    /// </summary>
    public static class HOTween
    {
        private static readonly List<ITweenPart> _parts = new List<ITweenPart>();
        private static HOTweenRunner _runner;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            Tweener tweener = new Tweener(p_target, p_duration, p_parms);
            Add(tweener);
            EnsureRunner();
            return tweener;
        }

        /// <summary>
        /// True while a tween made by To (not one inside a sequence) moves the target.
        /// </summary>
        public static bool IsTweening(object p_target)
        {
            return TweenersOf(p_target).Count > 0;
        }

        /// <summary>
        /// Sends the target's tweens to their end values and runs their finish callbacks.
        /// </summary>
        public static int Complete(object p_target)
        {
            List<Tweener> tweeners = TweenersOf(p_target);
            foreach (Tweener tweener in tweeners)
                tweener.Goto(tweener.fullDuration);
            return tweeners.Count;
        }

        /// <summary>
        /// Stops every tween and sequence where it is, without callbacks.
        /// </summary>
        public static int Kill()
        {
            int count = _parts.Count;
            foreach (ITweenPart part in _parts)
                part.removed = true;
            _parts.Clear();
            return count;
        }

        public static int Kill(object p_target)
        {
            List<Tweener> tweeners = TweenersOf(p_target);
            foreach (Tweener tweener in tweeners)
                Remove(tweener);
            return tweeners.Count;
        }

        private static List<Tweener> TweenersOf(object p_target)
        {
            List<Tweener> tweeners = new List<Tweener>();
            foreach (ITweenPart part in _parts)
            {
                Tweener tweener = part as Tweener;
                if (tweener != null && !tweener.complete && tweener.target.Equals(p_target))
                    tweeners.Add(tweener);
            }
            return tweeners;
        }

        internal static void Add(ITweenPart p_part)
        {
            p_part.removed = false;
            _parts.Add(p_part);
        }

        internal static void Remove(ITweenPart p_part)
        {
            p_part.removed = true;
            _parts.Remove(p_part);
        }

        /// <summary>
        /// Makes the hidden object that advances the tweens, the first time it is needed (and
        /// again if it was destroyed).
        /// </summary>
        internal static void EnsureRunner()
        {
            if (_runner == null)
            {
                GameObject go = new GameObject("HOTween");
                _runner = go.AddComponent<HOTweenRunner>();
                Object.DontDestroyOnLoad(go);
            }
        }

        internal static void Step(float p_deltaTime)
        {
            foreach (ITweenPart part in _parts.ToArray())
            {
                if (!part.removed)
                    part.Update(p_deltaTime);
            }
        }
    }

    /// <summary>
    /// The hidden component that advances the tweens once a frame.
    /// </summary>
    internal class HOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            HOTween.Step(Time.deltaTime);
        }
    }
}
