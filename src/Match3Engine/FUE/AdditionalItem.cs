using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// An extra item of a tutorial step, such as a pointing hand. Steps copy a template item onto
    /// the screen.
    /// </summary>
    public class AdditionalItem : MonoBehaviour
    {
        public RectTransform RectTransform
        {
            get { return transform as RectTransform; }
        }

        public AdditionalItem CreateItem(Transform parent)
        {
            return Instantiate(this, parent);
        }
    }
}
