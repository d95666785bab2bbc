/*
 * HeroControllerIA controls AI heroes. Each fixed step, once the observer reports the hero active,
 * it turns toward the observer's rotation and moves toward its position, applying any displacement
 * first, and mirrors the observer's running flag on the animator. Running state is written
 * straight to the observer's networked field, and facing a target happens only on the server.
 */
using UnityEngine;

public class HeroControllerIA : HeroController
{
    public HeroIA hero;

    public override Hero Hero(){
        return hero;
    }

    public override void setAnimation_Running(bool isRunning)
    {
        if (hero.Observer().isRunning != isRunning)
        {
            hero.Observer().NetworkisRunning = isRunning;
        }
    }

    public override void ApplyObserver(NetObserver observer)
    {
        hero.SetObserver(observer);
        startOnServer(observer.isServer);
    }

    public override void startOnServer(bool server)
    {
    }

    public override void FixedUpdateManual(TypeUpdate typeUpdate)
    {
        if (!Hero().Observer().IsHeroActive())
        {
            return;
        }

        UpdateStateTransform(typeUpdate);
        UpdatePosition(typeUpdate);
        Hero()._animator.ApplyRunning(Hero().Observer().isRunning);
    }

    public override void UpdatePosition(TypeUpdate typeUpdate)
    {
        if (displace)
        {
            Displacement(_forward);
        }
        // The lerp factor is deltaTime times interpolationSpeed: with a 0.02 s step and speed 10,
        // each step closes 20% of the gap.
        this.transform.position = Vector3.Lerp(this.transform.position, hero.Observer().transform.position, TimeTool.deltaTime(typeUpdate) * interpolationSpeed);
    }

    public override void UpdateStateTransform(TypeUpdate typeUpdate)
    {
        UpdateRotationHeroToObserver(typeUpdate);
    }

    public override void LookAtTarget()
    {
        if (!Hero().Observer().IsHeroActive())
        {
            return;
        }

        if (Hero().Observer().isServer)
        {
            if (targeting)
            {
                FaceTarget(targetName);
            }
        }
    }
}
