// Stand-in for Unity's UI as the scripts call it (Text, Image, Button, ScrollRect) and UnityEvent.
// There is no renderer: what is on screen is the active objects' texts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners added from code; they are not serialized, so a copy starts without them.</summary>
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        List<UnityAction> Listeners { get { return listeners ?? (listeners = new List<UnityAction>()); } }
        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition;
    }
}
