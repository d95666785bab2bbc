/*
 * Declares private Show and Hide methods whose bodies are empty.
 */
using UnityEngine;

public class Panel_Unirse_Mensaje : MonoBehaviour
{
    void Show()
    {

    }

    void Hide()
    {

    }


}
