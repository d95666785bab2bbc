/*
 * Handles navigation on the credits screens: each button passes a scene load as the callback to
 * Transicion_Panel.Show. Back loads the adventure scene when
 * ControllerVictory.AdventureVictoryAllWorld is set and clears the flag first, so a later Back
 * loads the main scene.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditosController : MonoBehaviour {

    public void Back()
    {
        FindObjectOfType<Transicion_Panel>().Show(() => {

            if(!ControllerVictory.AdventureVictoryAllWorld)
                SceneManager.LoadScene("ScenaPrincipal");
            else
            {
                ControllerVictory.AdventureVictoryAllWorld = false;
                SceneManager.LoadScene("Aventura");
            }

        });
    }

    public void Credit1()
    {
        FindObjectOfType<Transicion_Panel>().Show(() => {
            SceneManager.LoadScene("Creditos_1");
        });
    }

    public void Credit2()
    {
        FindObjectOfType<Transicion_Panel>().Show(() => {
            SceneManager.LoadScene("Creditos_2");
        });
    }
    public void Credit3()
    {
        FindObjectOfType<Transicion_Panel>().Show(() => {
            SceneManager.LoadScene("Creditos_3");
        });
    }
}
