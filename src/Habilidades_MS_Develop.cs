/*
 * Shows or hides this panel by toggling its GameObject.
 */
using UnityEngine;

public class Habilidades_MS_Develop : MonoBehaviour {

	public void Salir()
    {
        gameObject.SetActive(false);
    }

    public void Mostrar()
    {
        gameObject.SetActive(true);
    }
}
