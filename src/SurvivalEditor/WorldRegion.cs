/*
 * Handles left clicks on the empty world area of the survival editor. Ctrl-click asks
 * WorldPlatform to place a new instance. A plain click clears the selection and starts an area
 * drag, and holding Shift keeps the current selection while dragging.
 */
using UnityEngine;

namespace SurvivalEditor
{
    public class WorldRegion : IRaySelectMouse
    {
        public WorldPlatform worldPlatform;

        public override bool FirstInputMouse(int buttonMouse)
        {
            if (buttonMouse != 0) return false;
            //En caso de estar presionado el botón primario del mouse
            if (Input.GetMouseButtonDown(0))
            {
                if (Input.GetKey(KeyCode.LeftControl))
                {
                    worldPlatform.ImpactWorld();
                    return true;
                }
                else
                {
                    if (!Input.GetKey(KeyCode.LeftShift))
                    {
                        worldPlatform.worldSelections.ClearSelect();
                    }
                    worldPlatform.areaSelection.InitSelect();
                    return true;
                }
            }

            return false;
        }

        public override bool UpdateInputMouse()
        {
            // While the area drag is active, this returns true each frame and ends the drag on
            // left-button release; with no drag it returns false.
            if (worldPlatform.areaSelection.active)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    worldPlatform.areaSelection.EndSelect();
                }
                return true;

            }
            else
                return false;
        }
    }
}
