/*
 * Scrolls a vertical ScrollRect so a chosen grid cell comes into view. AutoFocus waits frame by
 * frame until the content has been laid out with a non-zero height, then ApplyFocus turns the
 * element's row into a normalized scroll position where 1 is the top.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollTool : MonoBehaviour
{
    public ScrollRect scrollRect;
    public GridLayoutGroup content;

    public IEnumerator AutoFocus(GameObject element)
    {
        RectTransform rt = (RectTransform)content.transform;

        while ((int)rt.rect.height == 0)
        {
            yield return null;
        }
        ApplyFocus(element);
    }

    public void ApplyFocus(GameObject element)
    {
        RectTransform content = (RectTransform)this.content.transform;

        // Gives up when the content rect's y is still 0.
        if ((int)content.rect.y == 0)
        {
            return;
        }

        RectTransform rt = (RectTransform)element.transform;

        // Row index is the element's distance from the top divided by the size of its own rect y,
        // truncated to an int.
        int index_row = (int)(Mathf.Abs(rt.anchoredPosition.y) / Mathf.Abs(rt.rect.y));

        if (index_row == 0)
        {
            // The first row scrolls to the very top.
            scrollRect.verticalNormalizedPosition = 1;
        }
        else
        {
            // Adds half a row to row times row height, over the content's rect y. Example: cell
            // 100, spacing 10, no padding, row 2: 220 + 55 = 275; over 1000 the position is 1 -
            // 0.275 = 0.725.
            float sizeHeightElemnto = (this.content.cellSize.y + this.content.spacing.y) + this.content.padding.top + this.content.padding.bottom;
            float recorrido_inicial = sizeHeightElemnto * index_row;
            float recorrido_final = recorrido_inicial + sizeHeightElemnto / 2;
            float scroll = recorrido_final / Mathf.Abs(content.rect.y);

            scrollRect.verticalNormalizedPosition = 1 - scroll;
        }
    }
}
