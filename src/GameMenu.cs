/*
 * Pause menu toggled by the Escape key. Show and Hide switch the menu object, touch input and the
 * active flag together, then report the new state through onShow. The component stays inactive
 * until the init-game event turns its GameObject on, and the end-game event hides the menu panel.
 * Salir hides the menu before asking the GameController to exit.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour {

    public System.Action<bool> onShow;

    public GameObject menu;
    public bool active;
    bool DisableMenu;

    /// <summary>
    /// The GameObject is deactivated so Update cannot run before the game starts. The init handler
    /// is registered here because Start, which registers the end-game handler, only runs once
    /// InitGame reactivates the object.
    /// </summary>
    void Awake() {
        active = false;
        menu.SetActive(false);
        GameEvent.AddEventInitGame(InitGame);
        gameObject.SetActive(false);
    }

    void Start() {
        GameEvent.AddEventEndGame(EventEndGame);
    }

    public void EventEndGame(int theam_victory) {
        DisableMenu = false;
        menu.SetActive(false);
    }

    public void InitGame() {
        gameObject.SetActive(true);
    }

    void Update() {

        if (DisableMenu){
            return;
        }

        if (Input.GetKeyUp(KeyCode.Escape)) {
            if (!active) {
                Show();
            } else {
                Hide();
            }
        }
    }

    public void Reanudar() {
        Hide();
    }

    /// <summary>
    /// Touch input stays off while the menu is open; Hide turns it back on.
    /// </summary>
    public void Show() {
        menu.SetActive(true);
        TouchController.instance.EnableTouch(false);
        active = true;
        if(onShow != null){
            onShow(true);
        }
    }

    public void Hide() {
        menu.SetActive(false);
        TouchController.instance.EnableTouch(true);
        active = false;
        if(onShow != null){
            onShow(false);
        }
    }

    public void Salir(){
        Hide();
        FindObjectOfType<GameController>().ExitGame();
    }
}
