// Stand-in for Unity's UI package (UnityEngine.UI), which is not rebuilt: only what src/ calls of it.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public struct ColorBlock { public Color normalColor, highlightedColor, pressedColor; }

    public class Selectable : MonoBehaviour { public ColorBlock colors; }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void RemoveAllListeners() => listeners.Clear();
            // Runs a copy, so a listener may remove listeners while it runs.
            public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
        }
    }

    public class Scrollbar : Selectable { }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }

    public class Text : MonoBehaviour { public string text; }
}
