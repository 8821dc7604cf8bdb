// Stand-in for Unity's UI (UnityEngine.UI): buttons, images and text as plain state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            /// <summary>What a click does.</summary>
            public void Invoke() => listeners.ForEach(call => call());
        }
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
