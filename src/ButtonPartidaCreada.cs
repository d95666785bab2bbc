/*
 * One row in the list of discovered games. It shows the host's nick and game mode, swaps between
 * its selected and unselected sprites, and on selection asks the shared PartidaSelectView to show
 * the game's details. When the row is destroyed, it clears that view if the view was showing this
 * same game, matched by sender address.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonPartidaCreada : MonoBehaviour
{
    public Text name_partida;
    public Image img_partida;
    public Sprite sprite_select;
    public Sprite sprite_deselect;
    BroadCastPartidaCreada data_partida;

    public PartidaSelectView partidaSelectView;

    public void setDataPartida(BroadCastPartidaCreada data_partida)
    {
        // Back-link so that a newer broadcast from the same host can refresh this row's label
        // through actualizar.
        data_partida.button = this;
        this.data_partida = data_partida;
        name_partida.text = data_partida.nick + "_" + ClassTipeGameMode.GetNameGameMode(data_partida.mapConfig.mode_select);
    }

    public void selectButton(bool select)
    {

        if (select)
        {
            img_partida.sprite = sprite_select;
            partidaSelectView.mostrarModoPartida(data_partida);
        }
        else
        {
            img_partida.sprite = sprite_deselect;
        }
    }

    void OnDestroy()
    {
        if (partidaSelectView.partida_actual != null)
        {
            if (partidaSelectView.partida_actual.fromAddress != null)
            {
                if (data_partida != null)
                {
                    if (partidaSelectView.partida_actual.fromAddress.Equals(data_partida.fromAddress))
                    {
                        partidaSelectView.quitarModoPartida();
                    }
                }
            }
        }
    }

}
