// Stand-in for HOTween's property plug-ins (Holoville.HOTween.Plugins, Plugins.Core): one named property or field of a target moved from its start value to an end value.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
    /// <summary>
    /// A public property or field of the target, found by name, with the value it moves to. The
    /// end value is converted to the member's type (an int given for a float property).
    /// </summary>
    internal class PropertyTween
    {
        private readonly object _target;
        private readonly PropertyInfo _property;
        private readonly FieldInfo _field;
        private readonly object _end;
        private object _start;

        public PropertyTween(object p_target, string p_propName, object p_endVal)
        {
            _target = p_target;
            Type targetType = p_target.GetType();
            Type type;
            _property = targetType.GetProperty(p_propName, BindingFlags.Public | BindingFlags.Instance);
            if (_property != null)
                type = _property.PropertyType;
            else
            {
                _field = targetType.GetField(p_propName, BindingFlags.Public | BindingFlags.Instance);
                if (_field == null)
                    throw new ArgumentException(string.Format("HOTween: {0} has no property or field \"{1}\"", targetType.Name, p_propName));
                type = _field.FieldType;
            }
            _end = type.IsInstanceOfType(p_endVal) ? p_endVal : Convert.ChangeType(p_endVal, type);
        }

        /// <summary>Takes the member's present value as the start value.</summary>
        public void Startup()
        {
            _start = _property != null ? _property.GetValue(_target, null) : _field.GetValue(_target);
        }

        /// <summary>Sets the member to the value at the eased position (1 = the end value).</summary>
        public void Apply(float p_position, bool p_atEnd)
        {
            object value = p_atEnd ? _end : Plugins.ValueLerp.Lerp(_start, _end, p_position);
            if (_property != null)
                _property.SetValue(_target, value, null);
            else
                _field.SetValue(_target, value);
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    /// <summary>
    /// Values between a start and an end, for the value types the game tweens.
    /// </summary>
    internal static class ValueLerp
    {
        public static object Lerp(object p_start, object p_end, float t)
        {
            if (p_end is float)
            {
                float a = (float)p_start;
                return a + ((float)p_end - a) * t;
            }
            if (p_end is int)
            {
                int a = (int)p_start;
                return (int)Math.Round(a + ((int)p_end - a) * t);
            }
            if (p_end is Vector3)
            {
                Vector3 a = (Vector3)p_start;
                Vector3 b = (Vector3)p_end;
                return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
            }
            if (p_end is Color)
            {
                Color a = (Color)p_start;
                Color b = (Color)p_end;
                return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
            }
            throw new NotSupportedException("HOTween: cannot tween a " + p_end.GetType().Name);
        }
    }
}
