/*
 * Stores an accordion group's transition settings, either instant or tweened, plus a duration, as
 * serialized fields exposed through plain properties. Unity adds the required vertical layout,
 * size fitter and toggle group alongside this component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(VerticalLayoutGroup))]
    [RequireComponent(typeof(ContentSizeFitter))]
    [RequireComponent(typeof(ToggleGroup))]
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    public class Accordion : MonoBehaviour
{
    public enum Transition
    {
        Instant,
        Tween
    }

    [SerializeField]
    private Transition m_Transition;
    public Transition transition
    {
        get { return m_Transition; }
        set { m_Transition = value; }
    }

    [SerializeField]
    private float m_TransitionDuration = 0.3f;
    public float transitionDuration
    {
        get { return m_TransitionDuration; }
        set { m_TransitionDuration = value; }
    }
}
}
