// Engine stand-in: UnityEngine.UI (Text, Image, Button) and UnityEngine.Events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();

        /// <summary>Runs the listeners as they were when the call began.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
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
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Clones get no click listeners in this stub; Unity keeps editor-set listeners on a copy
        /// and drops only those added by AddListener.
        /// </summary>
        internal override void Cloned() { base.Cloned(); onClick = new ButtonClickedEvent(); }
        public class ButtonClickedEvent : UnityEvent { }
    }
}
