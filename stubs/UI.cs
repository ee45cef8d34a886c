// Stand-in for the engine's UI (UnityEngine.UI) and events (UnityEngine.Events). An event's
// listeners are (component, method name) pairs, bound by name as the editor binds them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEventBase
    {
        readonly List<(Object target, string method)> listeners = new List<(Object, string)>();

        /// <summary>
        /// Only listeners bound by target and method name exist here. Unity's UnityEvent also takes
        /// delegates through AddListener.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName) => listeners.Add((target, methodName));

        protected void Send(object arg)
        {
            foreach (var (target, method) in listeners.ToArray())
                if (target != null && !Engine.Call(target, method, arg))
                    Debug.LogError("Missing method " + method + " on " + target.name);
        }

        internal UnityEventBase Copy(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (target, method) in listeners) copy.listeners.Add((remap(target), method));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => Send(Engine.NoArg);
    }

    public class UnityEvent<T> : UnityEventBase
    {
        public void Invoke(T arg) => Send(arg);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment;
        public int fontSize = 24;
    }

    public class Image : Graphic { }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        string value = "";

        public string text
        {
            get => value;
            set
            {
                if (this.value == (value ?? "")) return;
                this.value = value ?? "";
                onValueChanged.Invoke(this.value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content;
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight;
    }

    /// <summary>
    /// Stands in for the layout pass at the end of a frame: sizes its object's height to its Text,
    /// wrapped to the object's width, or else to the sum of its active children.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour
    {
        internal static void Fit(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Transform child in g.transform) Fit(child.gameObject);
            if (g.GetComponent<ContentSizeFitter>() == null || !(g.transform is RectTransform rt)) return;
            Text t = g.GetComponent<Text>();
            float height = 0;
            if (t != null)
            {
                // Text is measured by assuming each character is half the font size wide and each
                // line is 1.25 font sizes high, not by the font as Unity does. For example, width
                // 240 and font size 24 give 20 characters a line, so 45 characters make 3 lines
                // and a height of 90.
                int perLine = Math.Max(1, (int)(rt.sizeDelta.x / (t.fontSize * 0.5f)));
                height = Math.Max(1, (t.text.Length + perLine - 1) / perLine) * t.fontSize * 1.25f;
            }
            else
            {
                foreach (Transform child in g.transform)
                    if (child.gameObject.activeInHierarchy && child is RectTransform c) height += c.sizeDelta.y;
            }
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
        }
    }
}
