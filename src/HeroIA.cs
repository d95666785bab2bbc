/*
 * HeroIA is an AI hero that returns its AI controller and destroys only its own object.
 */
using UnityEngine;

public class HeroIA : Hero
{

    public HeroControllerIA _controller;

    public override HeroController Controller(){
        return _controller;
    }

    public override void DestroyHero(){
        Destroy(this.gameObject);
    }
}
