/*
 * One hero row in the statistics table. Init turns the row on, writes the nickname, a kill count
 * and the death count, picks shield and rune sprites for the hero's team and slot, and tints both
 * backgrounds by the end-game state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelStadistic_ItenHero : MonoBehaviour {

	public UIRunasDB UiRanuraDB;

    public Image escudo;
    public Image runa;

    public Color color_victoria;
    public Color color_derrota;
    public Color color_none;

    public Image img_fondoName;
    public Image img_fondoData;
    public GameObject disconected;

    public Text text_name;
    public Text text_kils;
    public Text text_deads;

    public void Init(DataHeroStatistics heroStatistics, int characterTeam, ModeVictory modeVictory, EndGameState state) {
        gameObject.SetActive(true);
        text_name.text = heroStatistics.nick_name;
        // Aventura and Survival show creep kills, and every other mode shows hero kills, in line
        // with what each mode scores.
        switch(modeVictory){
            case ModeVictory.Aventura:
                text_kils.text = heroStatistics.count_killer_crep.ToString();
                break;
            case ModeVictory.Survival:
                text_kils.text = heroStatistics.count_killer_crep.ToString();
                break;
            default:
                text_kils.text = heroStatistics.count_killer_hero.ToString();
                break;
        }
        text_deads.text = heroStatistics.count_dead.ToString();
		
		// Index 0 is the shield and index 1 the rune. A missing shield only disables its image,
		// while a missing rune destroys the rune object.
		Sprite[] arr = UiRanuraDB.getIconoGema(characterTeam, heroStatistics.index_ranura);
        if (arr[0] != null) {
            escudo.sprite = arr[0];
        } else {
            escudo.enabled = false;
        }
        if (arr[1] != null) {
            runa.sprite = arr[1];
        } else {
            Destroy(runa.gameObject);
        }

        switch (state) {
            case EndGameState.Victory :
                img_fondoName.color = img_fondoData.color = color_victoria;
                break;
               case EndGameState.GameOver:
                img_fondoName.color = img_fondoData.color = color_derrota;
                break;
                case EndGameState.None:
                    img_fondoName.color = img_fondoData.color = color_none;
                    // In the quick view, a hero whose observer reference is null or destroyed is
                    // marked disconnected. Unity's overloaded bool test treats a destroyed
                    // observer as false.
                    if (!disconected.activeSelf && !heroStatistics.observer) {
                        disconected.SetActive(true);
                    }
                    break;
                   case EndGameState.Disconnect:
                    img_fondoName.color = img_fondoData.color = color_none;
                    break;
        }
    }
}
