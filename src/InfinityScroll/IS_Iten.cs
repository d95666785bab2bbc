/*
 * Helpers for a scroll item's RectTransform: RT casts the transform, height reads its size delta
 * height, and Setting moves the pivot to top center.
 */
#pragma warning disable
namespace InfinityScroll
{
    using UnityEngine;

    [RequireComponent(typeof(RectTransform))]
    public class IS_Iten : MonoBehaviour
    {
        public RectTransform RT()
        {
            return transform as RectTransform;
        }
        public float height()
        {      
            return RT().sizeDelta.y;
        }
     
        public void Setting()
        {    
            RT().pivot = new Vector2(0.5f, 1.0f);
        }
    }
}
