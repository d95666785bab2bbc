/*
 * Shows the host's IPv4 address in four text fields. If a server is active when the panel is
 * enabled, a coroutine rereads the address every second and splits it on dots. It shows zeros when
 * there are not four parts; on clients the display is hidden. Disabling stops the loop.
 * showAndHide toggles the animator's show flag, and LocalIPAddress returns the last IPv4 address
 * found for the host name.
 */
using System.Collections;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Panel_Show_Ip : MonoBehaviour
{
    public GameObject ip_go;
    public Animator anima;
    public Text t_i0, t_i1, t_i2, t_i3;
    /// <summary>
    /// Toggle state mirrored to the animator's show flag.
    /// </summary>
    bool show = false;

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnEnable()
    {
        if (NetworkServer.active)
        {
            StartCoroutine(updateIp());
            ip_go.SetActive(true);
        }
        else
        {
            ip_go.SetActive(false);
        }
    }

    IEnumerator updateIp () {
        while (true) {

            string ip = string.Empty + Network.player.ipAddress;
            string[] ip_c = ip.Split('.');
            if(ip_c.Length == 4)
            {
                t_i0.text = ip_c[0] + string.Empty;
                t_i1.text = ip_c[1] + string.Empty;
                t_i2.text = ip_c[2] + string.Empty;
                t_i3.text = ip_c[3] + string.Empty;
            }
            else
            {
                t_i0.text = "0" ;
                t_i1.text = "0" ;
                t_i2.text = "0";
                t_i3.text = "0" ;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public void showAndHide()
    {
        show = !show;
        anima.SetBool("show", show);
    }

    public string LocalIPAddress () {
        IPHostEntry host;
        string localIP = string.Empty;
        host = Dns.GetHostEntry(Dns.GetHostName());
        foreach (IPAddress ip in host.AddressList) {
            if (ip.AddressFamily == AddressFamily.InterNetwork) {
                localIP = ip + string.Empty;
            }
        }
        return localIP;
    }
}
