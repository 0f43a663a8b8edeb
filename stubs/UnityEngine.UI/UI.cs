// Stand-in for Unity's UI (UnityEngine.UI) and UnityEvent (UnityEngine.Events): the fields that
// the scripts set, and the events that buttons and input fields raise when the host clicks or types.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // As in Unity, a listener that throws is logged and the others still run.
        protected static void Call(System.Action call)
        {
            try { call(); }
            catch (System.Exception e) { Debug.LogError(e); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(call => Call(() => call()));
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => Call(() => call(arg0)));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        // A click on a button that is not interactable does nothing.
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = "";
        /// <summary>Raised by the host when typing into the focused field ends.</summary>
        public SubmitEvent onEndEdit = new SubmitEvent();
        public bool isFocused { get; private set; }

        public void ActivateInputField() => isFocused = true;
    }

    public class Slider : Selectable
    {
        public float value;
    }
}
