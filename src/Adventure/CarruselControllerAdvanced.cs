using UnityEngine;

namespace Carrusel
{
    /// <summary>
    /// World carousel: shows the card of the chosen world. It only stops on the worlds the user has
    /// unlocked (DataUser.dataAdventure), so the level map always has its user world.
    /// </summary>
    public class CarruselControllerAdvanced : MonoBehaviour
    {
        public GameObject[] items;

        public void Init()
        {
            Mover(0);
        }

        public void Siguiente()
        {
            Mover(1);
        }

        public void Anterior()
        {
            Mover(-1);
        }

        void Mover(int paso)
        {
            int desbloqueados = DataStore1.dataUser.dataAdventure.worlds.Count;
            int index = Mathf.Clamp(CarruselStoreIndex.GetIndex() + paso, 0, desbloqueados - 1);
            CarruselStoreIndex.SetIndex(index);

            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetActive(i == index);
            }
        }
    }
}
