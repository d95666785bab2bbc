/*
 * Component holding necklace items. The price stays private behind Price, and SellPrice is a third
 * of it by integer division, so 100 sells for 33.
 */
using UnityEngine;

public class NeckDB : MonoBehaviour
{
    public NeckItem[] neckList = new NeckItem[0];

    [System.Serializable]
    public class NeckItem :ItemDataStats
    {
        [SerializeField]
        private int price;

        public Sprite icon_1;
        public GameObject icon_3d;
        public int id;

        [Range(1, 100)]
        public int level = 1;
        public int Price()
        {
            return price;
        }

        public int SellPrice()
        {
            return price / 3;
        }
    }
}
