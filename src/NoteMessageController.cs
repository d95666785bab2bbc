/*
 * Shows stacked on-screen notes. The static AddMessage calls reach the single instance, which
 * starts a coroutine that clones the hidden prefab into contend, sets the note's colour and
 * lifetime by looking up its type, and restacks all notes one frame later. listElements holds the
 * notes oldest first, and each element removes itself through Remove when it is destroyed. When
 * the count goes past limitMessage, the oldest note is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class DelayNoteMessage {
    public TypeDelay type;
    public float delay;
}

[System.Serializable]
public class ColorNoteMessage {
    public TypeNoteMessage type;
    public Color color;
}

public class NoteMessageController : MonoBehaviour {

    private static NoteMessageController instance;

    public NoteMessageElement noteMessagePrefab;
    public RectTransform contend;
    public List<ColorNoteMessage> colors;
    public List<DelayNoteMessage> delays;
    public List<NoteMessageElement> listElements;
    public float margen;
    public int limitMessage = 15;

    void Awake() {
        noteMessagePrefab.gameObject.SetActive(false);
        instance = this;
    }

    /// <summary>
    /// Needs Awake to have run first, because instance is not checked for null.
    /// </summary>
    public static void AddMessage(string message, TypeNoteMessage typeNote, TypeDelay typeDelay) {
        instance.SetMessage(message, typeNote, typeDelay);
    }

    public static void AddMessage(string message, Color color, TypeDelay typeDelay) {
        instance.SetMessage(message, color, typeDelay);
    }

    /// <summary>
    /// Walks from the newest note to the oldest, adding each note's height plus margen, so the
    /// newest note sits lowest. For example, two notes 40 units tall with margen 5 get target
    /// heights of 45 for the newer and 90 for the older; each element then glides toward its
    /// target.
    /// </summary>
    public void UpdatePositionElements() {
        float high = 0;
        for (int i = listElements.Count - 1; i >= 0; i--) {
            high += listElements[i].RT.sizeDelta.y + margen;
            listElements[i].SetDestino(new Vector2(0, high));
        }
    }

    public void Remove(NoteMessageElement element) {
        listElements.Remove(element);
    }

    public void SetMessage(string message, TypeNoteMessage typeNote, TypeDelay typeDelay ) {
        StartCoroutine(CreateMessage(message, typeNote, typeDelay));
    }
    public void SetMessage(string message, Color color, TypeDelay typeDelay) {
        StartCoroutine(CreateMessage(message, color, typeDelay));
    }

    public IEnumerator CreateMessage(string message, TypeNoteMessage typeNote, TypeDelay typeDelay) {
        yield return CreateMessage(message, GetColor(typeNote), typeDelay);
    }

    public IEnumerator CreateMessage(string message, Color color, TypeDelay typeDelay) {
        var m = InstanceElement();
        m.SetMessage(message, color, GetDelay(typeDelay));
        // The new note is added before this check, so the count can reach limitMessage + 1 before
        // the oldest note is dropped. DestroyElement also takes that note out of listElements.
        if (listElements.Count > limitMessage) {
            listElements[0].DestroyElement();
        }
        // Restacking waits for the next frame instead of running immediately.
        yield return null;
        UpdatePositionElements();
    }

    public NoteMessageElement InstanceElement() {
        // Position, rotation and scale are reset so the clone starts at the container's origin,
        // whatever the prefab's own transform is.
        var element = GameObject.Instantiate(noteMessagePrefab, contend);
        element.RT.anchoredPosition3D = Vector3.zero;
        element.transform.localEulerAngles = Vector3.zero;
        element.transform.localScale = Vector3.one;
        listElements.Add(element);
        element.gameObject.SetActive(true);
        return element;
    }

    /// <summary>
    /// Returns the colour of the first entry that matches the type, or red if no entry matches.
    /// </summary>
    public Color GetColor(TypeNoteMessage type) {
        foreach (var x in colors) {
            if (x.type == type) {
                return x.color;
            }
        }
        return Color.red;
    }
    /// <summary>
    /// Falls back to a one-second lifetime when no delay is set for the type.
    /// </summary>
    public float GetDelay(TypeDelay type) {
        foreach (var x in delays) {
            if (x.type == type) {
                return x.delay;
            }
        }
        return 1;
    }
}
