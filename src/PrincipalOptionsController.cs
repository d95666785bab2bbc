/*
 * Expand and collapse control for the options list, driven by a single "show" animator state. The
 * speed parameter is 1 to open and -1 to close. InitState snaps to either end and sets the
 * container height. Open and Close resume from the current point when "show" is already partway
 * through, so reversing mid-animation does not jump.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrincipalOptionsController:MonoBehaviour
{
    public bool opened;
    public RectTransform contend;
    public Animator anim;

    public float altura_open = 210;
    public float altura_close = 57;

    public void InitState(bool opened)
    {
        this.opened = opened;
        if (opened)
        {
            contend.sizeDelta = new Vector2(contend.sizeDelta.x, altura_open);
            anim.SetFloat("speed", 1);
            anim.Play("show", 0, 1);
        }
        else
        {
            contend.sizeDelta = new Vector2(contend.sizeDelta.x, altura_close);
            anim.SetFloat("speed", -1);
            anim.Play("show", 0, 0);
        }
    }

    public void Open()
    {
        var enExecute = anim.GetCurrentAnimatorStateInfo(0).IsName("show");
        anim.SetFloat("speed", 1);
        var a = anim.GetCurrentAnimatorStateInfo(0);
        // Opening resumes from the current normalized time only if "show" is running and past 0.
        // Otherwise it starts from 0.
        anim.Play("show", 0,a.normalizedTime>0 && enExecute? a.normalizedTime: 0);
        opened = true;
    }
    public void Close()
    {
        var enExecute = anim.GetCurrentAnimatorStateInfo(0).IsName("show");
        anim.SetFloat("speed", -1);
        var a = anim.GetCurrentAnimatorStateInfo(0);
        // For example, closing at 0.4 while opening plays back from 0.4. Otherwise it starts from
        // the end at 1.
        anim.Play("show", 0, a.normalizedTime < 1 && enExecute ? a.normalizedTime : 1);
        opened = false;
    }
}
