// Stand-in for the HOTween tweening library (Holoville.HOTween): tweens named float or Vector3
// properties of an object to their end values over the duration. The engine stand-in's loop
// updates it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseOutCubic }

    public class TweenParms
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        internal EaseType ease;

        public TweenParms Prop(string p_propName, object p_endVal)
        {
            properties[p_propName] = p_endVal;
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            ease = p_easeType;
            return this;
        }
    }

    public class Tweener
    {
        internal readonly List<Action<float>> steps = new List<Action<float>>();
        internal float duration;
        internal float elapsed;
    }

    public static class HOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        /// <summary>
        /// The ease in p_parms is never applied, so every tween here is linear, unlike HOTween,
        /// which applies the chosen ease. Only float and Vector3 properties move, while HOTween
        /// also tweens fields and other value types.
        /// </summary>
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            Tweener tweener = new Tweener { duration = p_duration };
            foreach (KeyValuePair<string, object> property in p_parms.properties)
            {
                PropertyInfo info = p_target.GetType().GetProperty(property.Key);
                object start = info.GetValue(p_target);
                object end = property.Value;
                tweener.steps.Add(t =>
                {
                    if (start is float) info.SetValue(p_target, (float)start + ((float)end - (float)start) * t);
                    else if (start is Vector3) info.SetValue(p_target, (Vector3)start + ((Vector3)end - (Vector3)start) * t);
                });
            }
            tweens.Add(tweener);
            return tweener;
        }

        internal static void Update(float dt)
        {
            foreach (Tweener tweener in tweens.ToArray())
            {
                tweener.elapsed += dt;
                float t = tweener.duration <= 0 ? 1 : Math.Min(1, tweener.elapsed / tweener.duration);
                foreach (Action<float> step in tweener.steps) step(t);
                if (t >= 1) tweens.Remove(tweener);
            }
        }

        internal static void Clear()
        {
            tweens.Clear();
        }
    }
}
