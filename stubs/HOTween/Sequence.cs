// Stand-in for HOTween (Holoville.HOTween): a sequence of tweens played one after another, looped, with a finish callback.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    /// <summary>
    /// Tweens appended to a sequence run one after another, in the order appended, once Play is
    /// called (a new sequence waits). Each loop plays them all again from their start values; the
    /// OnComplete callback runs after the last loop.
    /// </summary>
    public class Sequence : ITweenPart
    {
        private readonly List<Tweener> _parts = new List<Tweener>();
        private readonly List<float> _partStarts = new List<float>();
        private float _duration;
        private float _elapsed;
        private int _loopsDone;
        private bool _playing;
        private bool _complete;
        private TweenDelegate.TweenCallback _onComplete;

        public Sequence()
        {
            loops = 1;
            HOTween.Add(this);
        }

        public int loops { get; set; }

        private bool _removed;

        bool ITweenPart.removed
        {
            get { return _removed; }
            set { _removed = value; }
        }

        public void Append(Tweener p_twMember)
        {
            HOTween.Remove(p_twMember);
            p_twMember.inSequence = true;
            _parts.Add(p_twMember);
            _partStarts.Add(_duration);
            _duration += p_twMember.fullDuration;
        }

        public void ApplyCallback(CallbackType p_callbackType, TweenDelegate.TweenCallback p_callback)
        {
            _onComplete = p_callback;
        }

        public void Play()
        {
            _playing = true;
            HOTween.EnsureRunner();
        }

        /// <summary>
        /// True while the sequence plays and holds a tween of the target.
        /// </summary>
        public bool IsTweening(object p_target)
        {
            if (!_playing || _complete)
                return false;
            foreach (Tweener part in _parts)
            {
                if (part.target.Equals(p_target))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Jumps to the end: the tweens of the current loop finish, then the OnComplete callback
        /// runs.
        /// </summary>
        public void Complete()
        {
            if (_complete || _removed)
                return;
            GotoInLoop(_duration);
            Finish();
        }

        void ITweenPart.Update(float p_deltaTime)
        {
            if (!_playing)
                return;
            _elapsed += p_deltaTime;
            while (!_complete && !_removed)
            {
                if (_duration <= 0 || _elapsed < _duration)
                {
                    GotoInLoop(_elapsed);
                    if (_duration > 0)
                        break;
                }
                else
                    GotoInLoop(_duration);
                if (_complete || _removed)
                    break;
                _loopsDone++;
                if (_loopsDone >= loops)
                {
                    Finish();
                    break;
                }
                _elapsed -= _duration;
                foreach (Tweener part in _parts)
                    part.Rewind();
            }
        }

        private void GotoInLoop(float p_time)
        {
            for (int i = 0; i < _parts.Count && !_complete && !_removed; i++)
            {
                Tweener part = _parts[i];
                if (part.complete || p_time < _partStarts[i])
                    continue;
                if (part.targetDestroyed)
                    part.complete = true;
                else
                    part.Goto(p_time - _partStarts[i]);
            }
        }

        private void Finish()
        {
            _complete = true;
            HOTween.Remove(this);
            if (_onComplete != null)
                _onComplete();
        }
    }
}
