/*
 * On-screen movement stick: rt is the base and centroide is the knob, and each frame both are
 * eased toward target positions. While a touch is held, between Posicionar and Resetear, the knob
 * follows the touch relative to the base. The base is dragged along when the touch moves too far,
 * and the knob's offset from its resting position is sent to PalancaController.Move. Resetear
 * sends a zero move and sends both parts back to where they started.
 */
using UnityEngine;
using UnityEngine.UI;

public class PalancaCentro : MonoBehaviour
{
    [Header("Palanca")]
    public Image img_palanca;
    public Color Palanca_active;
    public Color Palanca_inactive;

    [Header("Base")]
    [Space(20)]
    public Image img_base;
    public Color Base_active;
    public Color Base_inactive;

    public PalancaController controller;
    public RectTransform rt;
    public RectTransform centroide;
    public Vector2 pos_origen_static;
    public Vector2 pos_origen_dinamic;
    public Vector2 pos_destino_static;
    public Vector2 pos_destino_dinamic;

    public bool inPosition;
    public float velocidad = 10f;
    public float min_limite_min = 1;
    public float max_limite_distance_dinamic = 70;
    public float max_limite_distance_static = 100;

    void Start()
    {
        // Resting positions are captured from the layout at start and serve as the clamp origin
        // and the reset target.
        pos_destino_static = pos_origen_static = rt.anchoredPosition;
        pos_destino_dinamic = pos_origen_dinamic = centroide.anchoredPosition;
    }

    public void Posicionar()
    {
        inPosition = true;
        img_palanca.color = Palanca_active;
        img_base.color = Base_active;
        pos_destino_static = getPosition();
        rectificarStatic();
    }

    void Update()
    {
        // Frame-rate-scaled easing: with velocidad 10 at 60 fps, the base covers about a sixth of
        // the remaining gap each frame.
        rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, pos_destino_static, Time.deltaTime * velocidad);
        //actualiza la posicion de la posicion actual del mobile si esque se encuentra en estado touch
        Vector2 pos_controller = getPosition();
        
        if (inPosition)
        {
            pos_destino_dinamic = pos_controller;
            pos_destino_dinamic.x -= rt.anchoredPosition.x;
            pos_destino_dinamic.y -= rt.anchoredPosition.y;
        }

        //verifica si la posicion del touch o mobile con respecto a la posicion estatica supera el limite de la distancia
        //si la supera el movimiento estatico debe cambiar su posicion hacia donde camina el movimiento del touch
        float dist_pos_destino_actual_contoller = Vector2.Distance(pos_destino_static, pos_controller);
        //esta destinado a moverse
        if (inPosition)
        {
            // If the touch is farther than the knob radius from the base target, the base target
            // is pulled toward the touch by the excess. At distance 150 with radius 70 it moves 80
            // units, leaving the touch 70 away before clamping.
            if (dist_pos_destino_actual_contoller > max_limite_distance_dinamic)
            {
                float d = dist_pos_destino_actual_contoller - max_limite_distance_dinamic;
                pos_destino_static = Vector2.MoveTowards(pos_destino_static, pos_controller, d);
                rectificarStatic();
                rt.anchoredPosition = Vector2.MoveTowards(rt.anchoredPosition, pos_destino_static, Time.deltaTime * velocidad);
                // Caps the knob target at the knob radius from its resting position.
                pos_destino_dinamic = Vector2.MoveTowards(pos_origen_dinamic, pos_destino_dinamic, max_limite_distance_dinamic);
            }

            // A touch within min_limite_min of the base target counts as centred and stops the
            // hero.
            if (dist_pos_destino_actual_contoller < min_limite_min)
            {
                StopHero();
            }
            else {
                MoveHero();
            }
        }
        var centroidAfter = Vector2.Lerp(centroide.anchoredPosition, pos_destino_dinamic, Time.deltaTime * velocidad);

        centroide.anchoredPosition = centroidAfter;
    }

    void rectificarStatic()
    {
        // The base may not go left of or below its resting position, nor farther than
        // max_limite_distance_static from it. Origin (100,100) with target (50,300) gives
        // (100,300), then (100,200).
        if (pos_destino_static.x < pos_origen_static.x) { pos_destino_static.x = pos_origen_static.x;}
        if (pos_destino_static.y < pos_origen_static.y) { pos_destino_static.y = pos_origen_static.y;}

        if (Vector2.Distance(pos_origen_static, pos_destino_static) > max_limite_distance_static)
            pos_destino_static = Vector2.MoveTowards(pos_origen_static, pos_destino_static, max_limite_distance_static);
    }

    void MoveHero()
    {
        Vector2 v = pos_destino_dinamic - pos_origen_dinamic;
        controller.Move(v);
    }
    void StopHero()
    {
        controller.Move(new Vector2(0, 0));
    }
    public void Resetear()
    {
        inPosition = false;
        img_palanca.color = Palanca_inactive;
        img_base.color = Base_inactive;
        pos_destino_static = pos_origen_static;
        pos_destino_dinamic = pos_origen_dinamic;
        StopHero();
    }
    /// <summary>
    /// Divides the touch position by the canvas scale factor to get canvas units that compare with
    /// anchored positions.
    /// </summary>
    public Vector2 getPosition()
    {
        return new Vector2(controller.ate.t.position.x / controller.canvas.scaleFactor, controller.ate.t.position.y / controller.canvas.scaleFactor);
    }
}
