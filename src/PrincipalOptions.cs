/*
 * Main-screen options menu. Start puts the downloads, settings and warning panels into their
 * hidden state and collapses the options list. The show methods set the main state before opening
 * a panel. IsShow reports only the downloads and settings panels; the warning panel does not
 * count.
 */
using UnityEngine;
public class PrincipalOptions : MonoBehaviour {
    public PrincipalOptionsController optionsController;
    public PanelDownload download;
    public PanelSetting setting;
    public AdvertenciaSurvival AdvertenciaSurvival;
    void Start ()
    {
        download.InitTransition(false);
        setting.InitTransition(false);
        AdvertenciaSurvival.InitTransition(false);

        optionsController.InitState(false);
    }
    /// <summary>
    /// Toggles the options list based on the controller's opened flag.
    /// </summary>
    public void ChangeStat()
    {
        if(optionsController.opened)
        {
            optionsController.Close();
        }
        else
        {
            optionsController.Open();
        }
    }
    public void ShowEstadisticas()
    {
        // Opens the downloads panel under the Update state. PanelDownload.OnHide later restores
        // RuletaSelect.
        ControllerPrincipal.state = PrincipalState.Update;
        download.Show();
    }
    public void ShowSetting()
    {
        ControllerPrincipal.state = PrincipalState.Setting;
        setting.Show();
    }
    public bool IsShow()
    {
        return download.show || setting.show;
    }
}
