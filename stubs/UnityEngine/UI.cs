// Stand-in for the engine's UI (UnityEngine.UI, UnityEngine.Events): texts, images and buttons
// keep their data; alpha fades run over time; events call their listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>The alpha a graphic is drawn with; CrossFadeAlpha moves it over time.</summary>
    public class CanvasRenderer
    {
        float from = 1;
        float to = 1;
        double start;
        float duration;
        bool realTime;

        double Now { get { return realTime ? EngineHost.realtime : EngineHost.now; } }

        public void SetAlpha(float alpha)
        {
            from = to = alpha;
            duration = 0;
        }

        public float GetAlpha()
        {
            if (duration <= 0)
            {
                return to;
            }
            return Mathf.Lerp(from, to, (float)((Now - start) / duration));
        }

        internal void Fade(float alpha, float seconds, bool ignoreTimeScale)
        {
            from = GetAlpha();
            to = alpha;
            realTime = ignoreTimeScale;
            start = Now;
            duration = seconds;
        }
    }

    public class Graphic : Behaviour
    {
        [NonSerialized] CanvasRenderer renderer = new CanvasRenderer();

        public Color color = Color.white;

        public CanvasRenderer canvasRenderer { get { return renderer; } }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            renderer.Fade(alpha, duration, ignoreTimeScale);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
