/*
 * Sets up the skill and attack buttons for the local player. It stays hidden until the match
 * starts, then waits for the local player observer and binds each skill button to its slot index.
 * The buttons are hidden while the hero is dead and at match end.
 */
using UnityEngine;
using UnityEngine.UI;
using TouchType = UnityEngine.TouchScreenKeyboard;
public class SkillController : UI_GamePlay
{
    public SkillButton[] b_skill;
    public AttackButton b_atack;
    public NetObserver observer_local;
    public CameraState cameraState;

    void Start()
    {
        cameraState = CameraState.instance;
        gameObject.SetActive(false);
        GameEvent.AddEventInitGame(LoadSkillTarget);
        GameEvent.AddEventEndGame(EventEndGame);
    }
    public void LoadSkillTarget()
    {
        gameObject.SetActive(true);
        StartCoroutine(HeroContend.LocalObserverPlayerActive(BuildSkills));
    }
    public void BuildSkills(NetObserverPlayer localPlayer)
    {
        observer_local = localPlayer;
        for (int i = 0; i < b_skill.Length; i++)
        {
            b_skill[i].SetDataBase(observer_local, i);
        }
        // Unsubscribing first keeps a repeated BuildSkills from adding the handlers twice.
        observer_local.eventHeroDead -= HeroDead;
        observer_local.eventHeroDead += HeroDead;
        observer_local.eventHeroRevive -= HeroRevive;
        observer_local.eventHeroRevive += HeroRevive;
    }

    public void EventEndGame(int theam_victory)
    {
        habilitado = false;
        Hide();
    }

    public void HeroDead(DataHeroDead dataHeroDead)
    {
        Hide();
    }

    public void HeroRevive()
    {
        Show();
    }
}
