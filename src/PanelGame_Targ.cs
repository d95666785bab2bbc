/*
 * Drives one on-screen arrow that points from the local hero toward another observer. Each
 * LateUpdate it removes itself if either observer is gone, and hides the arrow while either is
 * dead or close by. It swaps the sprite when the target's selection state changes. Otherwise it
 * rotates this panel toward the target's screen position and slides the arrow out from the centre
 * by the screen distance, capped at max_distancia_screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGame_Targ : MonoBehaviour
{
    public PanelGame_TargetGuide targetGuide;

    public bool is_guide_target = false;

    public Sprite img_target;
    public Sprite img_guide;

    public Image img_t;
    public RectTransform rt_t;
    public RectTransform rt;

    public NetObserver observer_local;

    public NetObserver observer_targ;
    float delta = 10;

    public float max_distancia_screen = 180f;
    public float min_distancia_hero = 5.5f;

    private void LateUpdate()
    {
        if (!observer_local || !observer_targ)
        {
            DestroyTargetGuide();
            return;
        }

        if (observer_local.IsDead() || observer_targ.IsDead())
        {
            rt_t.gameObject.SetActive(false);
            return;
        }

        if (!observer_local.Hero() || !observer_targ.Hero())
            return;

        if (!is_guide_target)
        {
            // is_guide_target records which sprite is shown, so the sprite is only assigned when
            // the state flips.
            if (observer_targ.Hero()._target_select.IsTargetActive)
            {
                is_guide_target = true;
                img_t.sprite = img_target;
            }
        }
        else
        {
            if (!observer_targ.Hero()._target_select.IsTargetActive)
            {
                is_guide_target = false;
                img_t.sprite = img_guide;
            }
        }

        if (observer_local.gameObject.activeSelf)
        {
            Vector2 vec2Local = new Vector2(observer_local.Hero().transform.position.x, observer_local.Hero().transform.position.z);
            Vector2 vec2Targ = new Vector2(observer_targ.Hero().transform.position.x, observer_targ.Hero().transform.position.z);

            // Distance on the ground plane, ignoring height: heroes at (0,0,0) and (3,5,4) are 5
            // apart, under the default 5.5, so the arrow hides.
            float dist = Vector2.Distance(vec2Local, vec2Targ);

            if (dist > min_distancia_hero)
            {
                rt_t.gameObject.SetActive(true);

                // MoveTowards does not overshoot, so a target closer than delta gives the target's
                // own position.
                Vector3 point = Vector3.MoveTowards(observer_local.Hero().transform.position, observer_targ.Hero().transform.position, delta);

                Vector2 screen_point = (Vector2)Camera.main.WorldToScreenPoint(point);
                Vector2 center_screen = new Vector2(Screen.width / 2, Screen.height / 2);

                float angulo = AunguloEntre(center_screen, screen_point);
                // Subtracting 90 turns the arrow's local up axis toward the target, because the
                // arrow is offset along its y axis below; a target straight to the right (angle 0)
                // gives -90.
                transform.localEulerAngles = new Vector3(0, 0, angulo - 90);

                float max_distance_soat = Vector2.Distance(center_screen, screen_point);

                if (max_distance_soat > max_distancia_screen)
                    max_distance_soat = max_distancia_screen;

                rt_t.anchoredPosition = new Vector2(rt_t.anchoredPosition.x, max_distance_soat);
            }
            else
            {
                rt_t.gameObject.SetActive(false);
            }

        }
        else
        {
            rt_t.gameObject.SetActive(false);
        }
    }

    public void DestroyTargetGuide()
    {
        targetGuide.list_targ.Remove(this);
        Destroy(gameObject);
    }

    /// <summary>
    /// Returns the angle of p2 around p1, counterclockwise from the positive x axis, in the range 0
    /// up to 360. Vector3.Angle gives only 0 to 180, and a negative cross-product z means the
    /// direction lies below the axis, so a direction of (0,-1) gives 360 - 90 = 270.
    /// </summary>
    public static float AunguloEntre(Vector2 p1, Vector2 p2)
    {
        Vector3 dir = p2 - p1;

        float angle = Vector3.Angle(Vector3.right, dir);
        float cross = Vector3.Cross(Vector3.right, dir).z;
        if (cross < 0)
        {
            angle = 360 - angle;
        }

        if (!float.IsNaN(angle))
        {
            return angle;
        }
        else
        {
            if (float.IsNegativeInfinity(angle))
            {
                return float.MinValue;
            }
            else
            {
                return float.MaxValue;
            }
        }
    }

}
