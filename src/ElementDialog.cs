/*
 * Handles one dialog step: the first button press plays the hide animation, and EndHide then
 * activates objOnHide plus the objSelect entry chosen by ButtonSelect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementDialog : MonoBehaviour
{
    public Animator anim;
    public GameObject[] objNext;
    public GameObject[] objSelect;
    public GameObject[] objOnHide;

    /// <summary>
    /// The first button press clears this, so later presses during the hide animation are ignored.
    /// </summary>
    public bool active;

    /// <summary>
    /// A value of -1 means no choice was made, as on the ButtonNext path, so EndHide activates no
    /// objSelect entry.
    /// </summary>
    int indexSelected = -1;

    void Awake()
    {
        active = true;
    }


    public void Hide()
    {
        anim.Play("hide",0, 0);
    }

    public void ButtonSelect(int index)
    {
        if (active)
        {
            active = false;
            indexSelected = index;
            Hide();
        }
    }
    public void ButtonNext()
    {
        if (active)
        {
            active = false;
            foreach (var item in objNext)
            {
                item.SetActive(true);
            }
            Hide();
        }
    }

    public void EndHide()
    {
        foreach (var item in objOnHide)
        {
            item.SetActive(true);
        }
        if (indexSelected != -1)
            objSelect[indexSelected].SetActive(true);
    }
}
