using UnityEngine;

/// <summary>
/// Component holding ring items, shaped like the necklace items. SellPrice is a third of the
/// private price by integer division, so 100 sells for 33 and 2 sells for 0.
/// </summary>
public class RingDB : MonoBehaviour
{
    public RingsItem[] ringsList = new RingsItem[0];

    [System.Serializable]
    public class RingsItem : ItemDataStats
    {
        [SerializeField]
        private int price;

        public Sprite icon_1;
        public GameObject icon_3d;

        public bool ringRight;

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
