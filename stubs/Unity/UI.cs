// Stand-in for the Unity engine: events, UI controls and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new();

        /// <summary>A copy whose listeners on cloned objects call the clones.</summary>
        internal UnityEventBase Clone(Func<object, object> remap)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.Select(d => d.Target == null || remap(d.Target) == d.Target
                ? d : Delegate.CreateDelegate(d.GetType(), remap(d.Target), d.Method)).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(d => ((UnityAction)d)());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ToList().ForEach(d => ((UnityAction<T0>)d)(arg0));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Slider : Behaviour
    {
        public float maxValue = 1;
        public UnityEvent<float> onValueChanged = new();
        float current;

        /// <summary>Kept between 0 and maxValue; a change fires onValueChanged.</summary>
        public float value
        {
            get => current;
            set
            {
                // The lower bound is fixed at 0 here; Unity's Slider has a settable minValue.
                float next = Mathf.Clamp(value, 0, maxValue);
                if (next == current) return;
                current = next;
                onValueChanged.Invoke(current);
            }
        }

        public float normalizedValue => maxValue == 0 ? 0 : current / maxValue;
    }

    public class Image : Behaviour
    {
        public Color color;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new() { name = Engine.activeScene };
    }
}
