/*
 * A single tooltip object that is shown at a given position with given text and hidden otherwise.
 * Awake records it as the shared instance, takes a child Text if none was assigned, and hides it.
 * Callers reach it through Instance.
 */
using UnityEngine;
namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Bound Tooltip/Tooltip Item")]
    public class BoundTooltipItem : MonoBehaviour
    {
        public Text TooltipText;
        public Vector3 ToolTipOffset;

        private static BoundTooltipItem instance;

        public static BoundTooltipItem Instance
        {
            get
            {
                // A scene search runs only while no instance has been recorded, for example before
                // Awake. FindObjectOfType skips inactive objects.
                if (instance == null)
                    instance = GameObject.FindObjectOfType(typeof(BoundTooltipItem)) as BoundTooltipItem;

                return instance;
            }
        }

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
        }

        void Awake()
        {
            instance = this;

            if (!TooltipText)
                TooltipText = GetComponentInChildren<Text>();

            HideTooltip();
        }

        public void ShowTooltip(string text, Vector3 pos)
        {
            if (TooltipText.text != text)
                TooltipText.text = text;

            // The offset is added on every call, so the tooltip sits at pos shifted by
            // ToolTipOffset.
            transform.position = pos + ToolTipOffset;

            gameObject.SetActive(true);
        }

        public void HideTooltip()
        {
            gameObject.SetActive(false);
        }
    }
}
