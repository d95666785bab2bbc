/*
 * HeroController is the abstract base for hero movement and facing. Each FixedUpdate goes to
 * FixedUpdateManual and each Update to LookAtTarget, both defined by subclasses. Local input in
 * inputVec is turned into a velocity sent through the observer's Mover, while subclasses
 * interpolate the visible transform toward the observer. The Displace and ModifyMovement
 * coroutines temporarily change canMove, displace and run speed, and StopAll resets those flags
 * together with the action state.
 */
using System.Collections;
using UnityEngine;


public abstract class HeroController : CompHero
{
    private Camera _camera;

    [HeaderAttribute("Movement Variables")]
    public float rotationSpeed=40;
    public float clientRotationSpeed=100;
    public float interpolationSpeed =10;
    
    [HeaderAttribute("Hero Target")] 
    public string targetName=string.Empty;
    
    
    public bool     canMove = true;
    public bool     canRotateToAttack = true;
    [HideInInspector]
    public float    originalRunSpeed;
    public SkillManager skillManager;
    public GameObject  target;
    Quaternion      targetRotation;

    [HeaderAttribute("Auto Target Settings")]
    public int      autotargetDistance = 5;
    public bool     targeting = false;
    public LayerMask rayCasterLayer;
    private Collider[]  hitCollider;
        
    public float horizontal;
    public float vertical;
    public Vector3 inputVec;
    Vector3 newVelocity, targetPoint;

    
    public bool displace;

    [HideInInspector]
    public bool _forward=true;

    [HideInInspector]
    public int _tempModMovNumber;
    
    [HideInInspector]
    public short attackNumber = 1;
    [HideInInspector]
    public float timeToreset = 2;
    
    
    
    /// <summary>
    /// Caches Camera.main on first read and fetches it again only while the cache compares equal to
    /// null, which includes a destroyed camera.
    /// </summary>
    public Camera Camera
    {
        get
        {
            if (this._camera == null)
            {
                this._camera = Camera.main;
            }
            return this._camera;
        }
    }

    // Use this for initialization
    void Start ()
    {      
        skillManager = gameObject.GetComponent<SkillManager>();
        if(!skillManager)
        {
            Debug.LogError("_skillManager component missing from this gameobject");
        }
        
        // Read once at Start as the baseline that ModifyMovement restores.
        originalRunSpeed = this.Hero().GetRunSpeed();
    }

    /// <summary>
    /// Only the server, and only for a hero with a HeroControllerPlayer, forwards the displacement
    /// to the owning client through a target call; otherwise nothing happens.
    /// </summary>
    public void ApplyDisplace(float startTime,float movementVariationTime, bool forward)
    {
        if(Hero().Observer().isServer && GetComponent<HeroControllerPlayer>() != null)
        {
            Debug.Log("Displace Hero");
            Hero().Observer().CallTarget_SendToClientDisplace(Hero().Observer().connectionToClient,startTime,movementVariationTime, forward);
        }    
    }
    
    #region Animations

    public void setAnimation_Attack(short attackId)
    {
        Hero().Observer().CallRpc_AnimationHeroAttack(attackId);
    }

    public void setAnimation_Spell(short id_spell)
    {
        Hero().Observer().CallRpc_AnimationHeroSpell(id_spell);
    }

    public abstract void setAnimation_Running(bool isRunning);

    public void setAnimation_Stunned(bool stunned)
    {
        if (stunned)
        {
            Hero().Observer().CallRpc_AnimationHeroStunned();
        }
        else
        {
            Hero().Observer().CallRpc_QuitAnimationHeroStunned();
        }
    }

    public void setAnimation_Dead()
    {
        Hero().Observer().CallRpc_AnimationHeroDead();
    }

    #endregion
    #region FixedUpdate

    public abstract void ApplyObserver(NetObserver observer);

    public abstract void startOnServer(bool server);

    /// <summary>
    /// False while the hero is in an action, stunned or dead.
    /// </summary>
    public bool CanMakeAction()
    {
        if( Hero().InAction() ||
            Hero().IsStuned()  ||
            Hero().IsDead())
        {
            return false;
        }
        return true;
    }

    void FixedUpdate()
    {
        FixedUpdateManual(TypeUpdate.FixedUpdate);
    }

    public abstract void FixedUpdateManual(TypeUpdate typeUpdate);
    #endregion


    #region Action

    void Update()
    {
        LookAtTarget();
    }

    #endregion
    #region Movement-Rotation

    public abstract void LookAtTarget();

    /// <summary>
    /// Only the server turns its own transform, but every caller sends the heading's yaw to the
    /// observer, truncated to whole degrees as a short. inputVec must be nonzero for LookRotation
    /// to have a direction, which UpdateStateTransform checks.
    /// </summary>
    public void RotateTowardsMovementDir(TypeUpdate typeUpdate)
    {
        if (Hero().Observer().isServer)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(inputVec), TimeTool.deltaTime(typeUpdate) * rotationSpeed);
        }
        Hero().Observer().Rotate((short)Quaternion.LookRotation(inputVec).eulerAngles.y);
        
    }
    /// <summary>
    /// Input longer than 1 is normalized, while shorter input keeps its length and moves slower.
    /// Run speed is divided by 100: input (1,0,1) at speed 500 gives about (3.54,0,3.54).
    /// </summary>
    public void Move()
    {
        Vector3 vetor = inputVec;
        if(vetor.magnitude > 1)
        {
            vetor.Normalize();
        }
        newVelocity = vetor * (Hero().GetRunSpeed()/100);
        Hero().Observer().Mover(newVelocity);
        Hero()._animator.ApplyRunning(true);
        setAnimation_Running(true);
    }

    public void UpdateRotationHeroToObserver(TypeUpdate typeUpdate)
    {
        transform.rotation = Quaternion.Slerp(transform.rotation, Hero().Observer().transform.rotation, TimeTool.deltaTime(typeUpdate) * rotationSpeed);
    }

    public abstract void UpdateStateTransform(TypeUpdate typeUpdate);
    public abstract void UpdatePosition(TypeUpdate typeUpdate);

    #endregion
    #region Especial
    
    /// <summary>
    /// Stops every coroutine running on the skill manager, clears the networked action flag, resets
    /// targeting, displacement and movement, and destroys the spell of a pending newSkill.
    /// </summary>
    public void StopAll()
    {
        skillManager.StopAllCoroutines();
        Hero().set_InAction(false);
        targeting = false;
        displace = false;
        canMove = true;
        if (skillManager.newSkill != null)
        {
            skillManager.newSkill.GetComponent<Damage>().DestroySpell();
        }
    }
    /// <summary>
    /// Uses the stored target when set; otherwise it uses the first enemy ApplyAutoTarget finds.
    /// With neither, the hero does not turn.
    /// </summary>
    public void FaceTarget(string targetName)
    {
        
        GameObject t = target;
        Vector3 pos = targetPoint;


        if(t != null)
        {
            RotateToTarget(t, pos);
        }
        else
        {
            t = ApplyAutoTarget();
            if(t)
            {
                RotateToTarget(t, pos);
            }
        }
    }

    private void RotateToTarget(GameObject t, Vector3 pos)
    {
        if (!canRotateToAttack)
        {
            return;
        }
        // The target position is flattened to this hero's height so the rotation stays horizontal.
        pos = new Vector3(t.transform.position.x, transform.position.y, t.transform.position.z) - transform.position;

        //Avoid rotate to self
        if (t != Hero().Observer().gameObject)
            transform.rotation = Quaternion.LookRotation(pos, Vector3.up);
        // The yaw is sent even when the target is the hero's own observer and no rotation
        // happened.
        Hero().Observer().Rotate((short)transform.eulerAngles.y);
    }

    /// <summary>
    /// Returns the first collider, in OverlapSphere's order, that is tagged Player, alive and on
    /// another team; it is not necessarily the closest. Every Player-tagged collider in range must
    /// carry a Hero component.
    /// </summary>
    private GameObject ApplyAutoTarget()
    {
        hitCollider = Physics.OverlapSphere(transform.position, autotargetDistance, rayCasterLayer);
        foreach (Collider hit in hitCollider)
        {
            var tag = hit.tag;
            
            if (tag == "Player")
            {
                if (!hit.GetComponent<Hero>().IsDead() && (hit.GetComponent<Hero>().Observer().characterTeam != Hero().Observer().characterTeam))
                {
                    return hit.gameObject;
                }
            }
        }
        return null;
    }




    /// <summary>
    /// Moves along the facing direction, reversed when foward is false, at run speed divided by
    /// 100, as Move does.
    /// </summary>
    public void Displacement(bool foward)
    {
        bool f = true;

        Vector3 vetorDirection = gameObject.transform.forward;

        if (!foward)
        {
            vetorDirection = (gameObject.transform.forward) * (-1);
        }

        else if (foward == f)
        {
            vetorDirection = gameObject.transform.forward;
        }

        newVelocity = vetorDirection * (Hero().GetRunSpeed() / 100);
        Hero().Observer().Mover(newVelocity);
    }
     
    /// <summary>
    /// After startTime seconds, movement input is blocked and UpdatePosition calls Displacement
    /// each step for time seconds; then both flags are restored.
    /// </summary>
    public IEnumerator Displace(float startTime, float time, bool forwad)
    {
        yield return new WaitForSeconds(startTime);
        
        _forward = forwad;
        canMove = false;
        displace = true;
        
        yield return new WaitForSeconds(time);
        displace = false;
        canMove = true;
    }

    /// <summary>
    /// Each run resets the speed to originalRunSpeed before adding modMovement, so overlapping
    /// modifiers replace rather than stack. With base 10, a +4 run and then a -3 run give 7, not
    /// 11, and the speed stays 7 after the first run ends because the counter is still 1.
    /// </summary>
    public IEnumerator ModifyMovement(float modMovement,float effectMovTime)
    {
        _tempModMovNumber += 1;
        Hero().SetRunSpeed(originalRunSpeed);
        Hero().SetRunSpeed(Hero().GetRunSpeed() + modMovement);
        
        UnityEngine.AI.NavMeshAgent agent = Hero().observer.GetComponent<UnityEngine.AI.NavMeshAgent>();
        if (agent && agent.enabled)
        {
            // The agent gets the modified run speed halved: with base 10 and modifier 4 the agent
            // gets 14 / 2 = 7. Negative results are clamped to 0.
            agent.speed = Hero().GetRunSpeed() / 2;

            if(agent.speed < 0)
            {
                agent.speed = 0;
            }
        }
         
        // With base 5 and modifier -15 the speed is -10, so canMove stays cleared until the last
        // overlapping modifier ends.
        if(Hero().GetRunSpeed() <= -10)//se for muito negativa o hero entra em um Stoun -10
        {
            canMove = false;                    
        }
        // The effect lasts effectMovTime, after which the agent speed is restored.
        yield return new WaitForSeconds(effectMovTime);
        if (agent && agent.enabled)
        {
            agent.speed = (originalRunSpeed) / 2;
            if (agent.speed < 0)
            {
                agent.speed = 0;
            }
        }
        _tempModMovNumber -= 1;
      
        if (_tempModMovNumber <= 0)
        {
            Hero().SetRunSpeed(originalRunSpeed);
            canMove = true;
            _tempModMovNumber = 0;
        }
        
    }
    #endregion
}
