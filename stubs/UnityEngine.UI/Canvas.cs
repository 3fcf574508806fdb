// Stand-in for Unity's Canvas and CanvasGroup (UI module): nothing is drawn; values set are kept.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        // When false, no Selectable below this object reacts (see Selectable.IsInteractable).
        public bool interactable = true;
    }
}
