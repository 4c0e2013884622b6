// Stand-in for HOTween (Holoville.HOTween): the tween settings, callback delegates and enums the game passes to HOTween.To.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInBack,
        EaseOutBack,
        EaseInElastic,
        EaseOutBounce,
        EaseOutExpo
    }

    public enum CallbackType
    {
        OnComplete
    }

    /// <summary>
    /// What a callback with parameters receives: the parameters given with it.
    /// </summary>
    public class TweenEvent
    {
        private readonly object[] _parms;

        internal TweenEvent(object[] parms)
        {
            _parms = parms;
        }

        public object[] parms
        {
            get { return _parms; }
        }
    }

    /// <summary>
    /// Settings of a tween. One object may be reused for several tweens: each tween takes a copy
    /// of the settings when it is made. Prop of a name already given replaces its end value, and
    /// each OnComplete replaces the one before.
    /// </summary>
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType? easeType;
        internal float delay;
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] onCompleteParms;
        internal TweenDelegate.TweenCallbackWParms onUpdateWParms;
        internal object[] onUpdateParms;

        public TweenParms Prop(string p_propName, object p_endVal)
        {
            int index = props.FindIndex(p => p.Key == p_propName);
            if (index >= 0)
                props[index] = new KeyValuePair<string, object>(p_propName, p_endVal);
            else
                props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            easeType = p_easeType;
            return this;
        }

        public TweenParms Delay(float p_delay)
        {
            delay = p_delay;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
        {
            onComplete = p_function;
            onCompleteWParms = null;
            onCompleteParms = null;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onComplete = null;
            onCompleteWParms = p_function;
            onCompleteParms = p_funcParms;
            return this;
        }

        public TweenParms OnUpdate(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onUpdateWParms = p_function;
            onUpdateParms = p_funcParms;
            return this;
        }
    }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}
