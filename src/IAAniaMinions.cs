/*
 * Runs a minion's AI on the server with the same state-machine pattern. SearchTarget calls
 * FindMaster until it finds a live, same-team object carrying IAAniaBoss. ChooseAction then
 * switches between Move toward that object and Attack once it is within attakRange. Attack sends a
 * fixed skill command and waits attackSpeed seconds. Stuned and Dead hold the agent still until
 * the hero recovers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using StateMachine;

public class IAAniaMinions : SimpleIA {

    public GameObject MasterHero;

    // Use this for initialization
    void Start () {
        // Only the server keeps the AI active; on clients the HeroActions component is removed and
        // the fsm is never created.
        if (!hero.Observer().isServer) {
            Destroy(gameObject.GetComponent<HeroActions>());
        } else {
            enemyNavMesh = hero.Observer().GetComponent<NavMeshAgent>();
            enemyNavMesh.speed = Hero().GetRunSpeed() / 2;
            characterTeam = hero.Observer().characterTeam;
            fsm = StateMachine<States>.Initialize(this, States.Init);
        }

	}

    public void FindMaster () {
        // Scans every Player-tagged object; a later match overwrites an earlier one, so the last
        // live, same-team object carrying IAAniaBoss, other than this one, wins.
        heroesInScene = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < heroesInScene.Length; i++) {
            if (heroesInScene[i] != gameObject &&
            characterTeam == heroesInScene[i].GetComponent<Hero>().Observer().characterTeam &&
            heroesInScene[i].GetComponent<IAAniaBoss> () != null &&
                !heroesInScene[i].GetComponent<Hero>().IsDead()) {
                setTarget = heroesInScene[i];

            }
            // If nothing matches, setTarget keeps its previous value, and SearchTarget_Update
            // checks it again on the next frame.
            if (setTarget) {
                // The controller target and targetHeroComponent follow setTarget, so the IsDead
                // checks refer to the chosen master.
                hero.Controller().target = setTarget;
                targetHeroComponent = setTarget.GetComponent<Hero>();
                
            }
        }
    }

    IEnumerator Init_Enter() {
        yield return new WaitForSeconds(0.1f);
        fsm.ChangeState(States.SearchTarget);
    }

    void SearchTarget_Update() {
        if (setTarget == null || targetHeroComponent.IsDead()) {
            FindMaster();
        } else {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    void ChooseAction_Enter() {
        if (setTarget == null || targetHeroComponent.IsDead()) {
            fsm.ChangeState(States.SearchTarget);
        } else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange) {
            fsm.ChangeState(States.Attack);
        } else if (TargetDistance() >= attakRange) {
            fsm.ChangeState(States.Move);
        } else {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    void ChooseAction_Update() {
        if (setTarget == null || targetHeroComponent.IsDead()) {
            fsm.ChangeState(States.SearchTarget);
        } else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange) {
            fsm.ChangeState(States.Attack);
        } else if (TargetDistance() >= attakRange) {
            fsm.ChangeState(States.Move);
        } else {
            // When neither attacking nor moving applies, Update falls back to Cover.
            fsm.ChangeState(States.Cover);
        }
    }

    void Move_Enter() {
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.isStopped(enemyNavMesh, false);
    }

    void Move_FixedUpdate() {
        if (setTarget == null || targetHeroComponent.IsDead()) {
            fsm.ChangeState(States.SearchTarget);

        } else if (Hero().IsDead()) {
            fsm.ChangeState(States.Dead);
        } else if (setTarget == null || targetHeroComponent.IsDead()) {
            fsm.ChangeState(States.SearchTarget);
        } else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange) {
            fsm.ChangeState(States.Attack);
        } else {
            // Re-paths to the master's current position each physics step.
            MoveToPosition(setTarget.transform.position);
        }
    }

    void Move_Exit() {
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.isStopped(enemyNavMesh, true);
    }

    IEnumerator Attack_Enter() {
        transform.LookAt(setTarget.transform);
        _attackSpeed = attackSpeed;
        // Sends the skill command with fixed arguments; the state then holds for attackSpeed
        // seconds.
        hero.Observer().CallCmd_HeroSkill(5, 1);
        yield return new WaitForSeconds(attackSpeed);
        fsm.ChangeState(States.ChooseAction);
    }

    void Stuned_Enter() {
        NavigationExtension.isStopped(enemyNavMesh, true);
        // Setting the destination to the current position cancels any path in progress.
        NavigationExtension.setDestination(enemyNavMesh, transform.position);
    }

    void Stuned_Update() {
        if (!hero.IsStuned()) {
            if (searchByDistance) {
                fsm.ChangeState(States.SearchTarget);
            } else {
                fsm.ChangeState(States.ChooseAction);
            }

        }
    }

    void Dead_Enter() {
        NavigationExtension.isStopped(enemyNavMesh, true);
    }

    void Dead_Update() {
        // Returns to ChooseAction once the hero is alive again.
        if (!hero.IsDead()) {
            fsm.ChangeState(States.ChooseAction);
            NavigationExtension.isStopped(enemyNavMesh, true);
        }
    }
}
