/*
 * Networked match clock. Once the match starts, the server advances minute and second with
 * repeating invokes. The SyncVar hooks write each change into the two UI texts, on the server
 * through direct calls and on clients when the value arrives. In TimeOut victory mode the display
 * counts down instead of up. Each change of second also fires any scheduled events held by
 * SpawnReloj whose time has been reached, and the clock attaches itself under that SpawnReloj in
 * Start.
 */
using UnityEngine;
using UnityEngine.Networking; //para networking

public class Game_Reloj : NetworkBehaviour  //no ocupa valores persistentes
{
    public UnityEngine.UI.Text t_minutos;   //referencia al texto de la interfaz de usuario de los minutos
    public UnityEngine.UI.Text t_segundos;   //referencia al texto de la interfaz de usuario de los segundos
    [SyncVar(hook = "Hook_Minute")]
    public int minute; //guarda la cantidad de minutos que han transcurrido de la partida
    [SyncVar(hook = "Hook_Segund")]
    public int second; //guarda la cantidad de segundos que ha transcurrido de la partida
    public SpawnReloj spawnReloj;
    public bool reverse;
    private DataMapConfig dataMapConfig;
    
    void Start ()
    {
        spawnReloj = SpawnReloj.Instance;
        spawnReloj.SetReloj(this);
        dataMapConfig = ActionNetManager.instance.dataMapConfig;
        
        if (dataMapConfig.mode_victory == ModeVictory.TimeOut)
        {
            reverse = true;
        }
        else
        {
            reverse = false;
        }
        ShowMinimo();
        ShowSegundo();
        // Only the server subscribes, so only the server runs the timers and hides the clock when
        // the match ends.
        if (isServer)
        {
            GameEvent.AddEventInitGame(InitGame);
            GameEvent.AddEventEndGame(EndGame);
        }
    }
    void EndGame(int theam_victory)
    {
        spawnReloj.Hide();
    }
    void ShowMinimo()
    {
        if(!reverse)
        t_minutos.text = minute.ToString();
        else t_minutos.text = (dataMapConfig.count_data - (minute+1)) + string.Empty;
        // Pads single-digit values with a leading zero, so 7 becomes 07.
        t_minutos.text = (t_minutos.text.Length == 1 ? "0" : string.Empty) + t_minutos.text;
    }
    void ShowSegundo()
    {
        if(!reverse)
        t_segundos.text = second + string.Empty;
        else t_segundos.text = (60-second) + string.Empty;
        t_segundos.text = (t_segundos.text.Length == 1 ? "0" : string.Empty) + t_segundos.text;
    }
    void Hook_Minute(int minutos)
    {
        minute = minutos;
        ShowMinimo();
    }
    void Hook_Segund(int segundos)
    {
        second = segundos;
        ShowSegundo();
        CheckEvents();
    }
    public void CheckEvents()
    {
        if (spawnReloj)
        {
            // An event fires only when its minute is at most the current minute and its second is
            // at most the current second. It is then removed, and i is stepped back so the element
            // that shifts into slot i is not skipped.
            for (int i = 0; i < spawnReloj.scheduledEvent.Count; i++)
            {
                if (spawnReloj.scheduledEvent[i].minute <= minute)
                {
                    if (spawnReloj.scheduledEvent[i].second <= second)
                    {
                        spawnReloj.scheduledEvent[i].action.Invoke();
                        spawnReloj.scheduledEvent.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }

    void InitGame()
    {        
        // Minutes tick every 60 seconds and seconds every second; SetMinuto also sets the seconds
        // back to 0.
        InvokeRepeating("SetMinuto", 60, 60);
        InvokeRepeating("SetSecond", 1, 1);
        GameEvent.AddEventEndGame(EventEndGame);
    }

    void EventEndGame (int theam_victory)
    {
        CancelInvoke();
    }

    public void SetMinuto()
    {
        Hook_Minute(minute + 1);
        Hook_Segund(0);
        
    }
    public void SetSecond()
    {
        Hook_Segund(second + 1);
    }
}
