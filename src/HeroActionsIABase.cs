/*
 * Holds the state and helpers shared by the AI-driven hero controllers: target and rune buffers,
 * the navigation agent, countdown timers and the abstract decision steps that each subclass fills
 * in. Subclasses call UpdateTimers and CanMakeSomething before acting.
 */
using UnityEngine;
using UnityEngine.AI;

public abstract class HeroActionsIABase: HeroActions 
{
    public HeroIA hero;
    public short characterTeam;
    
    //---------------creeps
    [SerializeField] internal GameObject[] enemys = new GameObject[10];

    //--------------player
    public GameObject setTarget; // enemy to attack
    internal NavMeshAgent enemyNavMesh;
    internal GameObject[] heroesInScene;
    /// <summary>
    /// Starts at 1000 so distance-gated actions fail until a real distance is measured.
    /// </summary>
    internal float distancePlayer = 1000;

    //-----------------runes
    internal GameObject[] rune;
    internal GameObject[] otherRune;
    internal GameObject lifeRune;
    internal GameObject selectedNearestRune;

    internal bool takingPosition;
    internal bool goForRune;
    internal float _waitTime = 4;

    internal float maxHitPoint;
    internal float middleEnergyPoint;
    internal Hero targetHeroComponent;

    /// <summary>
    /// Countdown timers in seconds; an action may fire once its timer is at or below 0.
    /// </summary>
    internal float _timeForInterrupSkill, _skillTime, _attackTime;
    internal Vector3 currentPathPosition, lastPosition, currentPosition, diference, _distance;

    public abstract void SetTargetIA();
    public abstract void OffenciveActions();
    public abstract void ApplyAction();
    public abstract void FindRune();
    public abstract void CatchRuneInRange(float minDistance, float maxDistance);
    public abstract void GoforRune(GameObject rune);

    internal GameObject nearestRune;

    public override Hero Hero()
    {
        return hero;
    }

    public override void OnActivate()
    {
    }

    //--------------------help methods

    public bool CanMakeSomething()
    {
        // Acting needs the controller to allow actions and the hero not to be displaced.
        return c.CanMakeAction() && !c.displace;
    }
    
    public void UpdateTimers()
    {
        // Each timer decrements only while non-negative, so it stops just below zero instead of
        // falling further.
        if (_timeForInterrupSkill >= 0) _timeForInterrupSkill -= Time.deltaTime;
        if (_skillTime >= 0) _skillTime -= Time.deltaTime;
        if (_attackTime >= 0) _attackTime -= Time.deltaTime;
        if (_waitTime >= 0) _waitTime -= Time.deltaTime;
    }
}
