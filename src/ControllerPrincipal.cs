/*
 * Main-screen state machine. The static state is shared with the panels, which set it in their
 * show and hide hooks. Escape opens the exit panel from RuletaSelect and closes it from Exit;
 * every other state ignores Escape.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControllerPrincipal : MonoBehaviour
{
    public PanelExit panelExit;
    public PrincipalState infoState;
    public static PrincipalState state;
    void Start()
    {
        state = PrincipalState.RuletaSelect;
    }

    void Update()
    {
        // infoState copies the static state each frame so the current value shows on this
        // component.
        infoState = state;
        switch (state)
        {
            case PrincipalState.RuletaSelect:
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    panelExit.Show();
                    break;
                }
                break;
            case PrincipalState.Exit:
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    panelExit.Hide();
                    break;
                }
                break;
        }
    }
}
