/*
 * Queues kill messages so the single banner shows them one at a time. Each death event appends a
 * DataMessage. If the banner is idle, the message is shown at once; otherwise it waits until the
 * banner calls endMessage, which shows the next message in arrival order or marks the controller
 * idle.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataMessage {
    public uint netId_killer;
    public uint netId_dead;
    public TypeKillerMessage typeKiller;
    public DataMessage(uint netId_killer, uint netId_dead, TypeKillerMessage typeKiller) {
        this.netId_killer = netId_killer;
        this.netId_dead = netId_dead;
        this.typeKiller = typeKiller;
    }
}

public class PanelGame_KillerMessageController : MonoBehaviour {

    public HeroDB HeroDB;

    public PanelGame_KillerMessage killerMessage;

    public List<DataMessage> listMessage = new List<DataMessage>();
    /// <summary>
    /// True while no banner is on screen. It starts true so the first message shows immediately.
    /// </summary>
    public bool wait_for_message = true;

    void Start() {
        killerMessage.gameObject.SetActive(false);
        wait_for_message = true;
    }

    public void EventHeroDead(DataHeroDead dataHeroDead) {
        AddMessageKiller(dataHeroDead.netId_killer, dataHeroDead.netId_dead, TypeKillerMessage.Killed);
    }

    void AddMessageKiller(uint netId_killer, uint netId_dead, TypeKillerMessage typeKiller) {
        listMessage.Add(new DataMessage(netId_killer, netId_dead, typeKiller));

        // Only an idle controller takes the head of the queue here. Messages added while a banner
        // is playing are handled by endMessage.
        if (wait_for_message) {
            wait_for_message = false;
            loadMessage(listMessage[0]);
            listMessage.RemoveAt(0);
        }
    }

    public void endMessage() {
        if (listMessage.Count == 0) {
            wait_for_message = true;
        } else {
            loadMessage(listMessage[0]);
            listMessage.RemoveAt(0);
        }
    }

    void loadMessage(DataMessage dm) {
        killerMessage.MostrarKillerdMessage(dm);
    }
}
