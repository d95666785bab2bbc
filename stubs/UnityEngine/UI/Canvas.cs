// Stand-in for Unity's Canvas, CanvasGroup, RenderMode and TouchScreenKeyboard (UnityEngine): the
// canvas keeps its render mode, plane distance and scale factor; nothing is drawn, headless.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] float m_PlaneDistance = 100f;
        [SerializeField] float m_ScaleFactor = 1f;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }

        /// <summary>UI units to screen pixels; 1 unless a builder sets otherwise.</summary>
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }

    /// <summary>The on-screen keyboard; the scripts only name the type.</summary>
    public sealed class TouchScreenKeyboard
    {
    }
}
