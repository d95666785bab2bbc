/*
 * Sprite list that UIRunasDB indexes by team or slot number.
 */
using UnityEngine;

[System.Serializable]
public class DataGemaRanura
{
    public Sprite[] icono_equipo;
}
