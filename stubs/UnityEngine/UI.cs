// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems) and
// UnityEngine.Events: the state of each widget the scripts read and set, and the events that
// buttons and sliders send. Nothing is laid out or drawn; the host lists what is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    /// <summary>
    /// Told when the finger that moved a slider leaves it (see Host.Slide).
    /// </summary>
    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        [SerializeField]
        float m_Value;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// Kept between 0 and 1; a change is sent to onValueChanged.
        /// </summary>
        public float value
        {
            get => m_Value;
            set
            {
                value = Mathf.Clamp01(value);
                if (value == m_Value)
                    return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class GridLayoutGroup : Behaviour
    {
        public int constraintCount;
        public TextAnchor childAlignment;
    }

    public class Shadow : Behaviour
    {
        public Color effectColor;
        public Vector2 effectDistance;
    }

    public class Outline : Shadow
    {
    }
}
