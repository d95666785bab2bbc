using UnityEngine;
using UnityEngine.UI;

public class Partida_Porcent : MonoBehaviour
{
    public ContenedorRanuras contenedorRanuras;
    public Text text_exquip_1,text_exquip_2;

    /// <summary>
    /// Shows the stat share of teams 0 and 1 as whole percentages.
    /// </summary>
    void LateUpdate()
    {
        float[] t = contenedorRanuras.GetStats();
        float t_c =0; 
        for (int i = 0; i < t.Length; i++) {
            t_c += t[i];
        }

        // With no stats the total is zero and both teams show 0 %.
        // For example, stats of 30 and 10 show 75 % and 25 %.
        text_exquip_1.text = (t_c != 0 ? (int)(t[0] / t_c * 100) : 0) + " %";
        text_exquip_2.text = (t_c != 0 ? (int)(t[1] / t_c * 100) : 0) + " %";
    }
}
