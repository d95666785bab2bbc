/*
 * Wraps a Dropdown whose selection is remembered in PlayerPrefs under id_drop. setModo replaces
 * the options and the single change handler. LoadState restores the saved index, clamped to the
 * last option. Aplicar invokes the handler even when the index is unchanged, so loading runs it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Selector_Drop : MonoBehaviour
{
    public string id_drop;
    public Dropdown drop;

    public void setModo (List<string> modes, UnityAction<int> accion) {
        drop.ClearOptions();
        drop.AddOptions(modes);
        drop.onValueChanged.RemoveAllListeners();
        drop.onValueChanged.AddListener(accion);
    }

    public void Aplicar (int value) {
        if (drop.value == value) {
            drop.onValueChanged.Invoke(value);
        } else {
            drop.value = value;
        }
    }

    public void LoadState () {
        if (!PlayerPrefs.HasKey(id_drop))
            PlayerPrefs.SetInt(id_drop, 0);
        int saved = PlayerPrefs.GetInt(id_drop);
        if (saved >= drop.options.Count)
            saved = drop.options.Count - 1;

        Aplicar(saved);
    }

    public void SaveState () {
        PlayerPrefs.SetInt(id_drop, drop.value);
    }
}
