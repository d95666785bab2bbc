/*
 * HeroTargetSelect is a selection marker driven by the observer's target_observer.onSelect event,
 * which Init subscribes to and OnDestroy removes. Selecting colors the sprite for ally or enemy
 * and replays the start animation from its first frame. Deselecting fires the hide trigger, and
 * AnimationHide disables the content when called.
 */
using UnityEngine;

public class HeroTargetSelect : MonoBehaviour
{
    private NetObserver observer;

    public Color color_ally;
    public Color color_enemy;

    public SpriteRenderer img;   
    public Animator anima;
    public GameObject contend;
    

    bool showing = false;

    public bool IsTargetActive{
        get{
            return showing;
        }
    }

    public void OnSelect(bool select,bool ally){
        if(select){
            img.color = ally? color_ally : color_enemy;
            contend.SetActive(true);
            // Clearing a pending hide trigger before replaying stops a quick reselect from being
            // hidden by a leftover trigger.
            anima.ResetTrigger("hide");
            anima.Play("StartTarget",0,0);
            showing = true;
        }else{
            anima.SetTrigger("hide");
            showing = false;
        }
    }

    public void AnimationHide(){
        contend.SetActive(false);
    }

    public HeroTargetSelect Init(Hero hero){
        observer = hero.Observer();
        transform.localScale = Vector3.one*hero.sizeTargetSelected;
        
        hero.observer.target_observer.onSelect += OnSelect;
        gameObject.SetActive(true);
        contend.SetActive(false);
        return this;
    }

    private void OnDestroy()
    {
        if(observer.target_observer.onSelect != null){
            observer.target_observer.onSelect -= OnSelect;
        }
    }
}
