/*
 * Keeps the list of selected ElementLocation objects and keeps each element's highlight in step
 * with membership. _select adds and highlights an element, _unselect removes and unhighlights it,
 * and an element already in the list is never added twice.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SurvivalEditor
{
    public class WorldSelections : MonoBehaviour
    {
        public List<ElementLocation> list;

        /// <summary>
        /// Without Shift, clicking an unselected element replaces the selection, clicking the only
        /// selected element clears it, and clicking one of several selected elements makes it the
        /// only selection. With Shift, the click toggles that element in or out.
        /// </summary>
        public void Select(ElementLocation e)
        {
            
            bool select=list.Exists((a) =>
            {
                return (a == e);
            });
            if (select)
            {
                if (!Input.GetKey(KeyCode.LeftShift))
                {
                    if (list.Count == 1)
                    {
                        ClearSelect();
                    }
                    else
                    {
                        ClearSelect();
                        _select(e);
                        return;
                    }
                }
                _unselect(e);
            }
            else
            {
                if (!Input.GetKey(KeyCode.LeftShift))
                    ClearSelect();
                _select(e);
            }

        }

        public void SelectMultiple(ElementLocation e)
        {
            _select(e);
        }

        public void UnSelect(ElementLocation e)
        {
            if (list.Exists((a) =>
            {
                return (a == e);
            }))
            {
                _unselect(e);

            }
        }


        void _select(ElementLocation e)
        {
            if (list.Exists((a) =>
            {
                return (a == e);
            }))
                return;
            e.Select(true);
            list.Add(e);
        }

        void _unselect(ElementLocation e)
        {
            list.Remove(e);
            e.Select(false);
        }

        public bool IsEmpty()
        {
            return (list.Count == 0);
        }

        /// <summary>
        /// Every element is unhighlighted before the list is emptied, so no highlight is left on an
        /// element that is no longer in the list.
        /// </summary>
        public void ClearSelect()
        {
            foreach (ElementLocation e in list)
            {
                e.Select(false);
            }
            list.Clear();
        }
    }
}
