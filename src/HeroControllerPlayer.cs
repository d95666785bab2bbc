/*
 * HeroControllerPlayer controls player heroes. It follows either the networked observer or, when
 * one is assigned, a MarionetaPlayer object. The local player drives rotation and movement from
 * inputVec, while other instances copy the observer's rotation. On non-server instances the
 * CharacterController is removed from this object.
 */
using UnityEngine;

public class HeroControllerPlayer : HeroController
{
    public HeroPlayer hero;
    public MarionetaPlayer marioneta;

    public override Hero Hero(){
        return hero;
    }

    /// <summary>
    /// The running change goes through a command, and only when it differs from the observer's
    /// flag.
    /// </summary>
    public override void setAnimation_Running(bool isRunning)
    {
        if (hero.Observer().isRunning != isRunning)
        {
            hero.Observer().CallCmd_AnimationRunning(isRunning);
        }
    }

    /// <summary>
    /// True only on the owning client when it is not also the server.
    /// </summary>
    public bool IsHeroLocalClientExterno(){
        return hero.Observer().isLocalPlayer && !hero.Observer().isServer;
    }

    public override void ApplyObserver(NetObserver observer)
    {
        hero.SetObserver(observer);
        marioneta = null;
        startOnServer(observer.isServer);
    }

    public void ApplyMarioneta(NetObserver observer,MarionetaPlayer marioneta){
        hero.SetObserver(observer);
        this.marioneta = marioneta;
        startOnServer(observer.isServer);
    }

    public override void startOnServer(bool server)
    {
        if (!server)
        {
            Destroy(GetComponent<CharacterController>());
        }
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


    public override void UpdatePosition(TypeUpdate typeUpdate)
    {
        if (displace)
        {
            Displacement(_forward);
        }
        // Unity's object truth test: the marioneta is followed while it is assigned and not
        // destroyed.
        if(marioneta){
            this.transform.position = Vector3.Lerp(this.transform.position, marioneta.transform.position, TimeTool.deltaTime(typeUpdate) * interpolationSpeed);
        }else{
            this.transform.position = Vector3.Lerp(this.transform.position, hero.Observer().transform.position, TimeTool.deltaTime(typeUpdate) * interpolationSpeed);
        }
    }

    /// <summary>
    /// For the local player, nonzero input rotates and moves only when the hero is free (not
    /// targeting, in action, stunned or dead). A blocked hero resets the observer's last rotation
    /// instead, and zero input turns off running.
    /// </summary>
    public override void UpdateStateTransform(TypeUpdate typeUpdate)
    {

        #region Informacoes do local player
        if (hero.Observer().isLocalPlayer)
        {
            if (inputVec != Vector3.zero)
            {
                if (!targeting && !hero.InAction() && !hero.IsStuned() && !hero.IsDead())
                {
                    RotateTowardsMovementDir(typeUpdate);
                    if (canMove)
                    {
                        Move();
                    }
                }
                else
                {
                    hero.Observer().ResetLastRotate();
                }
            }
            else
            {
                setAnimation_Running(false);
            }
        }
        else
        {
            UpdateRotationHeroToObserver(typeUpdate);
        }
        #endregion

        #region Informacoes para os outros player no level
        // On such clients RotateTowardsMovementDir only sends the yaw, so the visible rotation
        // comes from the observer through this call.
        if(IsHeroLocalClientExterno()){
            UpdateRotationHeroToObserver(typeUpdate);
        }
        #endregion
    }
}
