/*
 * Scene singleton that counts two kinds of event through the static orderPK and lossPK calls and
 * writes both totals into a text label. Calls made while no instance exists are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class LossPk : MonoBehaviour {

    public static LossPk instance;

    public int order_pk;
    public int loss_pk;
    public Text t_loss_pk;

    void Awake() {
        instance = this;
        updatePK();
    }

    public static void orderPK() {
        if (instance) {
            instance.order_pk++;
            instance.updatePK();
        }
    }

    public static void lossPK() {
        if (instance) {
            instance.loss_pk++;
            instance.updatePK();
        }
    }

    void updatePK() {
        t_loss_pk.text = "Loss: " + loss_pk + ", order: " + order_pk;
    }
}
