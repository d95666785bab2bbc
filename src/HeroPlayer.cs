/*
 * HeroPlayer is a player hero exposing its player controller. When destroyed, it first destroys
 * the controller's MarionetaPlayer object if one is assigned.
 */
using UnityEngine;

public class HeroPlayer : Hero
{

    public HeroControllerPlayer _controller;
    public override HeroController Controller(){
        return _controller;
    }

    public override void DestroyHero(){
        if(_controller.marioneta){
            Destroy(_controller.marioneta.gameObject);
        }
        
        Destroy(this.gameObject);
    }
}
