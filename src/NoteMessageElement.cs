/*
 * One note in the stack. Every frame it glides toward the target position the controller sets.
 * When EndAnimatorShow is called, the note waits delay real-time seconds and then plays its hide
 * clip. EndAnimatorHide takes the note out of the controller's list and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NoteMessageElement : MonoBehaviour {

    public NoteMessageController noteMessageController;
    public TextMeshProUGUI t_message;
    public CanvasGroup cg;
    public Vector2 destino;
    public Animator anim;
    public float speed = 1;
    float delay = 3;

    public RectTransform RT { 
        get {
           return transform as RectTransform;
        }
    }

    public void SetDestino(Vector2 destino) {
        this.destino = destino;
    }

    /// <summary>
    /// MoveTowards moves at most speed * deltaTime units per frame and never overshoots the target.
    /// </summary>
    void Update() {
        RT.anchoredPosition = Vector2.MoveTowards(RT.anchoredPosition, destino, speed * Time.deltaTime);
    }

    public void EndAnimatorShow() {
        StartCoroutine(End());
    }

    public void EndAnimatorHide() {
        DestroyElement();
    }

    public IEnumerator End() {
        // Uses real time, so Time.timeScale does not affect how long the note stays up.
        yield return new WaitForSecondsRealtime(delay);
        anim.Play("hide");
    }

    public void DestroyElement() {
        noteMessageController.Remove(this);
        Destroy(gameObject);
    }

    public void SetMessage(string message, Color color ,float delay) {
        cg.alpha = 0;
        this.delay = delay;
        t_message.text = message;
        t_message.color = color;
    }

}
