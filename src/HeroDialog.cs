/*
 * On Start, if a base panel is set, shows the chosen hero's icon, initializes the data store with
 * that hero and plays the panel's hide animation. OnHide activates every object in objOnHide.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroDialog : MonoBehaviour
{
    public HeroDB heroDb;
    public DataStore1MB dataStoreMB;

    public GameObject[] objOnHide;

    public Animator basePanel;

    public Image img_hero;

    public int index_heroe;

    void Start ()
    {
        if (basePanel)
        {
            img_hero.sprite = heroDb.AllHero[index_heroe].icono_2;

            dataStoreMB.InitConHero(index_heroe);

            basePanel.Play("hide", 0, 0);
        }
    }

    public void OnHide()
    {
        foreach (var item in objOnHide)
        {
            item.SetActive(true);
        }
    }
}
