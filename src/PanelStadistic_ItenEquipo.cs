/*
 * A team header row in the statistics table. Init turns the row on, sets its label and tints the
 * background with the victory colour, the defeat colour, or the neutral colour for both None and
 * Disconnect.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelStadistic_ItenEquipo : MonoBehaviour {

    public Color color_victoria;
    public Color color_derrota;
    public Color color_none;

    public Text text_equipo;
    public Image img_fondo;

    public void Init(string name, EndGameState state) {
        gameObject.SetActive(true);
        text_equipo.text = name;
        switch (state) {
            case EndGameState.Victory :
                img_fondo.color = color_victoria;
                break;
               case EndGameState.GameOver:
                img_fondo.color = color_derrota;
                break;
               case EndGameState.None:
                img_fondo.color = color_none;
                break;
               case EndGameState.Disconnect:
                img_fondo.color = color_none;
                break;
        }
    }
}
