/*
 * Fills player slot images: the first length slots are shown and the rest hidden, and among the
 * shown ones the first cantida use the active sprite. For example, 6 images with length 4 and
 * cantida 1 give one active, three inactive and two hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartidaClientsView : MonoBehaviour
{
    public Sprite activo;
    public Sprite desactivo;
    public Image[] image;

    public void UpdateClientView(int cantida, int length)
    {
        int cant_a = cantida;
        for (int i = 0; i < image.Length; i++)
        {
            if (length > 0)
            {
                image[i].gameObject.SetActive(true);
                if (cant_a > 0)
                {
                    
                    image[i].sprite = activo;
                }
                else
                {
                    
                    image[i].sprite = desactivo;
                }
            }
            else
            {
                image[i].gameObject.SetActive(false);
            }
            length--;
            cant_a--;
        }
    }
}
