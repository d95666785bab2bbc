/*
 * Looks up team shield and slot rune sprites by index, returning null when the index is out of
 * range. getIconoGema pairs them as shield then rune, and either entry may be null.
 */
using UnityEngine;

public class UIRunasDB : MonoBehaviour
{
    public DataGemaRanura escudo;
    public DataGemaRanura letra;

    public Sprite[] getIconoGema(int id_Team, int index_ranura)
    {
        return new Sprite[] {
            getEscudo(id_Team),
            getRuna(index_ranura)};
    }

    public Sprite getEscudo(int id_Team)
    {
        if (id_Team >= 0 && id_Team < escudo.icono_equipo.Length)
        {
            return escudo.icono_equipo[id_Team];
        }
        return null;
    }

    public Sprite getRuna(int index_ranura)
    {
        if (index_ranura >= 0 && index_ranura < letra.icono_equipo.Length)
        {
            return letra.icono_equipo[index_ranura];
        }
        return null;
    }
}
