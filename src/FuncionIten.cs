/*
 * Turns an integer level into a cost or duration through an animation curve, read by GetValue.
 */
using UnityEngine;
public class FuncionIten : MonoBehaviour
{
    [HideInInspector] public int value;
    [HideInInspector] public AnimationCurve funcion;

    [Header("State")]
    public int state_min = 0;
    public int state_max = 50;

    [Header("Value")]
    public int value_min = 10;
    public int value_max = 4000;
    


    float s;
    float v;
    int r;
    public int GetValue()
    {
        s = (float)value / (float)state_max;
        v = funcion.Evaluate(s);
        // Value 25 with state_max 50 gives s = 0.5, and a curve result of 0.5 gives (int)(10 + 0.5
        // * 3990) = 2005.
        r = (int)(value_min + v * (value_max - value_min));
        return r;
    }
}
