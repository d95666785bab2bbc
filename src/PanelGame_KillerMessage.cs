/*
 * A single kill-feed banner. It matches the killer's and victim's network ids to hero observers,
 * then fills in the name, portrait, shield and letter images for each side and plays its
 * animation. An id that matches no player or AI observer is shown as a neutral NPC. endAnimation
 * hands control back to the controller, which shows the next queued message or goes idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelGame_KillerMessage : MonoBehaviour {

    public PanelGame_KillerMessageController killerMessageController;
    public UIRunasDB UiRanuraDB;

    [Header("Killer")]
    public Text nick_killer;
    public Image icon_killer;
    public Image escudo_killer;
    public Image letra_killer;

    [Header("Dead")]
    public Text nick_dead;
    public Image icon_dead;
    public Image escudo_dead;
    public Image letra_dead;

    [Header("Neutros")]
    public Sprite img_neutral;
    public string nick_neutral = "NPC";

    [Space(20)]
    public Text text;
    public Animator anima;

    public void MostrarKillerdMessage(DataMessage dm) {
        gameObject.SetActive(true);
        LoadInfo(dm);
        // Playing from normalized time 0 restarts the clip, even if an earlier message is still
        // animating.
        anima.Play("killerMessage_init", 0, 0);
    }

    /// <summary>
    /// Searches human players first, then AI heroes, and stops once both sides are found. A side
    /// with no match stays null.
    /// </summary>
    public void LoadInfo(DataMessage dm) {
        NetObserver observerKiller = null;
        NetObserver observerDeath = null;
        var pl = HeroContend.instance.ObserversPlayer();
        for (int i = 0; i < pl.Count; i++) {
            // The early exit is checked before the current entry, so the loop ends one element
            // after both sides are found.
            if (observerKiller && observerDeath) {
                break;
            }
            if (pl[i].netId.Value == dm.netId_killer){
                observerKiller = pl[i];
            }
            if (pl[i].netId.Value == dm.netId_dead){
                observerDeath = pl[i];
            }
        }
        var pl_ia = HeroContend.instance.ObserversPlayerIA();
        for (int i = 0; i < pl_ia.Count; i++) {
            if (observerKiller && observerDeath) {
                break;
            }
            if (pl_ia[i].netId.Value == dm.netId_killer){
                observerKiller = pl_ia[i];
            }
            if (pl_ia[i].netId.Value == dm.netId_dead){
                observerDeath = pl_ia[i];
            }
        }

        loadData(nick_killer, icon_killer, letra_killer, escudo_killer, observerKiller);
        loadData(nick_dead, icon_dead, letra_dead, escudo_dead, observerDeath);
    }

    /// <summary>
    /// For a hero, index_hero selects the HeroDB entry for the portrait, and the team together with
    /// characterSimbol selects the shield and letter sprites. Without a hero, the neutral name and
    /// sprite are shown and the shield is hidden.
    /// </summary>
    void loadData(Text nick, Image icon, Image letra, Image escudo, NetObserver hero) {
        if(hero){
            HeroDB.HeroSetting h = killerMessageController.HeroDB.AllHero[hero.index_hero];
            icon.sprite = h.icono_0;

            escudo.gameObject.SetActive(true);
            Sprite[] arr = UiRanuraDB.getIconoGema(hero.characterTeam, hero.characterSimbol);
            nick.text = hero.nickName;
            // The array from getIconoGema is read as the shield at index 0 and the letter at index
            // 1.
            escudo.sprite = arr[0];
            letra.sprite = arr[1];
        }else{
            nick.text = nick_neutral;
            icon.sprite = img_neutral;
            escudo.gameObject.SetActive(false);
        }
    }

    public void endAnimation() {
        killerMessageController.endMessage();
    }
}
