// Stand-in for Unity's UI layout (UnityEngine.UI, and RectOffset of UnityEngine): GridLayoutGroup
// places its active children in a grid of cells each frame, headless.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField] int m_Left;
        [SerializeField] int m_Right;
        [SerializeField] int m_Top;
        [SerializeField] int m_Bottom;

        public RectOffset() { }

        public RectOffset(int left, int right, int top, int bottom)
        {
            m_Left = left;
            m_Right = right;
            m_Top = top;
            m_Bottom = bottom;
        }

        public int left { get { return m_Left; } set { m_Left = value; } }
        public int right { get { return m_Right; } set { m_Right = value; } }
        public int top { get { return m_Top; } set { m_Top = value; } }
        public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }
        public int horizontal { get { return m_Left + m_Right; } }
        public int vertical { get { return m_Top + m_Bottom; } }
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }

        /// <summary>The active children that the layout places.</summary>
        internal List<RectTransform> Children()
        {
            var list = new List<RectTransform>();
            foreach (Transform child in transform)
                if (child is RectTransform rt && child.gameObject.activeSelf)
                    list.Add(rt);
            return list;
        }
    }

    /// <summary>Places the children in cells from the upper left, row by row.</summary>
    public class GridLayoutGroup : LayoutGroup, IEngineUpdate
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Spacing = Vector2.zero;
        [SerializeField] Constraint m_Constraint;
        [SerializeField] int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }

        void IEngineUpdate.EngineUpdate()
        {
            if (isActiveAndEnabled)
                Layout();
        }

        /// <summary>
        /// The start corner is fixed at upper left, the start axis at row first, and the cells are
        /// never shifted for child alignment. Unity's GridLayoutGroup lets startCorner, startAxis
        /// and childAlignment each be set.
        /// </summary>
        void Layout()
        {
            var own = transform as RectTransform;
            var items = Children();
            if (own == null || items.Count == 0)
                return;
            int columns;
            if (m_Constraint == Constraint.FixedColumnCount)
                columns = Math.Max(1, m_ConstraintCount);
            else if (m_Constraint == Constraint.FixedRowCount)
                columns = (items.Count + Math.Max(1, m_ConstraintCount) - 1) / Math.Max(1, m_ConstraintCount);
            else
            {
                float room = own.rect.width - padding.horizontal + m_Spacing.x;
                float step = m_CellSize.x + m_Spacing.x;
                columns = step > 0f ? Math.Max(1, (int)Mathf.Floor(room / step + 0.001f)) : items.Count;
            }
            for (int i = 0; i < items.Count; i++)
            {
                var rt = items[i];
                float x = padding.left + (i % columns) * (m_CellSize.x + m_Spacing.x);
                float y = padding.top + (i / columns) * (m_CellSize.y + m_Spacing.y);
                rt.anchorMin = rt.anchorMax = new Vector2(0f, 1f);
                rt.sizeDelta = m_CellSize;
                rt.anchoredPosition = new Vector2(x + rt.pivot.x * m_CellSize.x, -(y + (1f - rt.pivot.y) * m_CellSize.y));
            }
        }
    }
}
