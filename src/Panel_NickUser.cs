/*
 * Edits the user's nickname. changeNick strips every character not listed in acepciones, plus any
 * '/', keeps the caret within the text, and enables OK only for a non-empty result. ok stores and
 * saves the nick, hides the panel and then runs action_end if one is set.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Panel_NickUser : MonoBehaviour {
    
	[TextArea(5,100)]public string acepciones;
    public Button buttonOk;
    public Action action_end;
	
    string last_nick = string.Empty;

    private void OnEnable () {
        // OK starts disabled until a valid nick is typed.
        buttonOk.interactable = false;
    }

    public void hide_panel () {
        this.gameObject.SetActive(false);
    }

    public void show_panel () {
        this.gameObject.SetActive(true);
    }

    public void ok () {
        if (validate()) {
            DataStore1.dataUser.SetNick(last_nick);
            DataStore1.SaveDataUser();
            hide_panel();
            if (action_end != null) {
                action_end();
            }
        }
    }

    public void changeNick (InputField input) {
        charAcepciones(input);
        buttonOk.interactable = validate();
    }

    void charAcepciones (InputField input) {
        int temp_pos = input.caretPosition;

        string t = input.text;
        foreach (char c in input.text) {
            if (!acepciones.Contains(c + string.Empty)) {
                t = t.Replace(c + string.Empty, string.Empty);
                // Each removed character moves the caret back one place; the result is clamped to
                // the new length below.
                temp_pos--;
            }
            if (c == '/') {
                t = t.Replace("/", string.Empty);
            }
        }

        input.text = t;
        last_nick = t;
        input.caretPosition = (temp_pos < t.Length) ? temp_pos : t.Length;
    }

    bool validate () {
        return last_nick.Length > 0;
    }
}
