using UnityEngine;

namespace OBTAVEL
{
    public static class RectTransformUtils
    {
        /// <summary>
        /// Moves the pivot to the centre without moving the rectangle on screen, so scale
        /// animations grow from the middle.
        /// </summary>
        public static void CenterPivot(RectTransform rectTransform)
        {
            Vector2 center = new Vector2(0.5f, 0.5f);
            Vector2 shift = center - rectTransform.pivot;
            Rect rect = rectTransform.rect;
            rectTransform.pivot = center;
            rectTransform.anchoredPosition += new Vector2(shift.x * rect.width, shift.y * rect.height);
        }
    }
}
