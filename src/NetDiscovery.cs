/*
 * Wraps Unity's NetworkDiscovery as one shared instance that both advertises a hosted game and
 * listens for others. Starting the host or the listener, updating data and stopping all run as
 * coroutines that first wait out WaitForRefrech, so a restart comes at least max_reset_delay
 * seconds after the previous reset finished. Outgoing data gets an <end> marker. Incoming text is
 * cut at the first NUL, split on that marker and passed to eventReceivedBroadcast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NetDiscovery : UnityEngine.Networking.NetworkDiscovery
{
    public bool play = false;
    public bool stoping = false;
    public bool reseting = false;

    public float last_reset_time = 0;

    public static NetDiscovery instance;

    public EventReceivedBroadcast eventReceivedBroadcast;
    public SimpleEvent eventListenerBroadcastError;

    /// <summary>
    /// The first instance is kept; any later copy destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if(instance!=null)
        {
            Destroy(gameObject);
            return;
        }
        UpdateSetting();
        instance = this;
    }

    void OnValidate()
    {
        UpdateSetting();
    }

    void UpdateSetting()
    {
        ActionNetManager anm = GetComponentInParent<ActionNetManager>();

        if(anm==null)
        {
            Debug.LogError("El Discovery debe estar dentro del ActionNetManager");
            return;
        }

        // The discovery port is 40000 plus the network port of the parent manager's current
        // setting; for example, 7777 gives 47777. OnValidate keeps it in sync in the editor.
        int puerto = 40000 + anm.NetworkDB.GetNetworkSetting(anm.TypeNet).NetworkPort;

        if (broadcastPort != puerto)
        {
            broadcastPort = puerto;
            Debug.Log("El puerto del Discovery es una variante del puerto del ActionNetManager");
        }
    }

    public float max_reset_delay = 2f;

    public float delay_base = 0.5f;
    public bool firt_reset = true;
    public IEnumerator CLIENT_initListener_Broadcast()
    {
        yield return new WaitForSeconds(WaitForRefrech() + delay_base);

        if (Initialize())
        {
            StartAsClient();
            // If StartAsClient leaves isClient false, listeners of eventListenerBroadcastError are
            // told.
            if (!isClient)
            {
                if (eventListenerBroadcastError != null)
                    eventListenerBroadcastError();
            }
        }
    }
    public IEnumerator SERVER_initEmit_Broadcast(string data_emit)
    {
        yield return new WaitForSeconds(WaitForRefrech() + delay_base);

        setData(data_emit);

        if (Initialize())
        {
            StartAsServer();
            play = true;
        }
    }

    void setData(string data_emit)
    {
        broadcastData = data_emit + "<end>";
    }
    /// <summary>
    /// Ignored while stopping or when not broadcasting. The new text is stored at once; if a reset
    /// is already under way, that reset restarts with the latest stored text instead of another
    /// reset being started.
    /// </summary>
    public void UpdateData(string dataEmit)
    {
        if (!stoping && play)
        {
            Debug.Log("Actualizando el BroadCast");
            setData(dataEmit);
            if (!reseting)
            {
                StartCoroutine(ResetData());
            }
        }
    }

    IEnumerator ResetData()
    {
        reseting = true;

        yield return new WaitForSeconds(WaitForRefrech());

        if (Initialize())
        {
            StopBroadcast();
        }

        yield return new WaitForSeconds(0.1f);

        if (Initialize())
        {
            StartAsServer();
            play = true;
        }

        last_reset_time = Time.time;
        reseting = false;
        firt_reset = false;
    }

    /// <summary>
    /// Seconds still to wait before another restart. With max_reset_delay 2, a last reset finished
    /// at 10.0 and the time now 10.5, it waits 1.5. After 12.0, or before any reset has finished,
    /// it returns 0.
    /// </summary>
    public float WaitForRefrech()
    {
        if (!firt_reset)
        {
            float wait_time = Time.time - last_reset_time;

            if (wait_time< max_reset_delay)
            {
                Debug.Log(max_reset_delay - wait_time);
                return max_reset_delay - wait_time;
            }
        }
        return 0;
    }
    /// <summary>
    /// stoping blocks UpdateData from the moment this starts until 0.1 s after the broadcast is
    /// stopped.
    /// </summary>
    public IEnumerator stopBroadcast()
    {
        stoping = true;

        yield return new WaitForSeconds(WaitForRefrech() + delay_base);

        if (Initialize())
        {
            StopBroadcast();
            play = false;
        }

        yield return new WaitForSeconds(0.1f);
        stoping = false;
    }

    /// <summary>
    /// Stops at once, without the refresh wait.
    /// </summary>
    public void stopListener()
    {
        if (Initialize())
        {
            StopBroadcast();
        }
    }

    public override void OnReceivedBroadcast(string fromAddress, string data)
    {
        string[] data_return = RemoveSpecialCharacters(data);

        if (eventReceivedBroadcast != null)
            eventReceivedBroadcast(fromAddress, data_return);
    }

    /// <summary>
    /// For example, abc&lt;end&gt; followed by NUL characters becomes abc&lt;end&gt;, which splits
    /// into abc and an empty string.
    /// </summary>
    static string[] RemoveSpecialCharacters(string input)
    {
        string ret = string.Empty;
        for(int i = 0; i<input.Length; i++)
        {
            if(input[i] != '\0')
                ret += input[i];
            else
                break;
        }
        return ret.Split(new[] { "<end>" }, StringSplitOptions.None);
    }

}
