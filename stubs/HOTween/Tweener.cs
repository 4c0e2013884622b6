// Stand-in for HOTween (Holoville.HOTween): one tween, moving named properties or fields of its target to their end values over its duration.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween
{
    /// <summary>
    /// A tween made by HOTween.To. It waits its delay, takes the start values of its properties,
    /// then moves them to the end values over its duration and calls its finish callback.
    /// </summary>
    public class Tweener : ITweenPart
    {
        internal readonly object target;
        private readonly float _duration;
        private readonly float _delay;
        private readonly EaseType? _easeType;
        private readonly List<PropertyTween> _props = new List<PropertyTween>();
        private readonly TweenDelegate.TweenCallback _onComplete;
        private readonly TweenDelegate.TweenCallbackWParms _onCompleteWParms;
        private readonly object[] _onCompleteParms;
        private readonly TweenDelegate.TweenCallbackWParms _onUpdateWParms;
        private readonly object[] _onUpdateParms;

        private float _elapsed;
        private bool _started;
        internal bool complete;
        internal bool inSequence;
        private bool _removed;

        internal Tweener(object p_target, float p_duration, TweenParms p_parms)
        {
            target = p_target;
            _duration = p_duration;
            _delay = p_parms.delay;
            _easeType = p_parms.easeType;
            _onComplete = p_parms.onComplete;
            _onCompleteWParms = p_parms.onCompleteWParms;
            _onCompleteParms = p_parms.onCompleteParms;
            _onUpdateWParms = p_parms.onUpdateWParms;
            _onUpdateParms = p_parms.onUpdateParms;

            foreach (KeyValuePair<string, object> prop in p_parms.props)
                _props.Add(new PropertyTween(p_target, prop.Key, prop.Value));
        }

        /// <summary>Length of the tween with its delay.</summary>
        internal float fullDuration
        {
            get { return _delay + _duration; }
        }

        bool ITweenPart.removed
        {
            get { return _removed; }
            set { _removed = value; }
        }

        void ITweenPart.Update(float p_deltaTime)
        {
            if (targetDestroyed)
                HOTween.Remove(this);
            else
                Goto(_elapsed + p_deltaTime);
        }

        /// <summary>
        /// A target that is a destroyed Unity object.
        /// </summary>
        internal bool targetDestroyed
        {
            get { return target is UnityEngine.Object && (UnityEngine.Object)target == null; }
        }

        /// <summary>
        /// Moves the tween to the given time (delay included); on reaching its end it finishes
        /// and runs its finish callback.
        /// </summary>
        internal void Goto(float p_time)
        {
            if (complete)
                return;
            _elapsed = p_time;
            if (_elapsed < _delay)
                return;
            if (!_started)
            {
                foreach (PropertyTween pt in _props)
                    pt.Startup();
                _started = true;
            }
            float position = _duration > 0 ? Math.Min(1f, (_elapsed - _delay) / _duration) : 1f;
            float eased = EaseCurves.Apply(_easeType, position);
            foreach (PropertyTween pt in _props)
                pt.Apply(eased, position >= 1f);
            if (_onUpdateWParms != null)
                _onUpdateWParms(new TweenEvent(_onUpdateParms));
            if (position < 1f)
                return;
            complete = true;
            if (!inSequence)
                HOTween.Remove(this);
            if (_onComplete != null)
                _onComplete();
            if (_onCompleteWParms != null)
                _onCompleteWParms(new TweenEvent(_onCompleteParms));
        }

        /// <summary>
        /// Back to the start for the next loop of a sequence; the start values stay those taken
        /// the first time.
        /// </summary>
        internal void Rewind()
        {
            _elapsed = 0;
            complete = false;
        }
    }
}
