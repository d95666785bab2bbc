/*
 * On Start, shows the nickname panel and sets its end action to a transition back to the main
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ElementEnd : MonoBehaviour {

    public Panel_NickUser panel_NickUser;


    void Start ()
    {
        panel_NickUser.show_panel();
        panel_NickUser.action_end = ()=> {
            FindObjectOfType<Transicion_Panel>().Show(()=> {
                SceneManager.LoadScene("ScenaPrincipal");
            });
        };
	}
}
