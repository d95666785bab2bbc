/*
 * Debug log of received broadcast texts. Each call adds a copy of the text template under conted,
 * prefixed with whole seconds since start and placed first so the newest sits on top; Clear
 * destroys every entry added this way.
 */
using RotaryHeart.Lib.SerializableDictionary;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ListBroadCast : MonoBehaviour
{
    public RectTransform conted;
    public Text textoPrefab;

    List<Text> list = new List<Text>();

    public void add_BroadCast(string data)
    {
        Text new_text = Instantiate(textoPrefab, conted);
        new_text.gameObject.SetActive(true);
        new_text.transform.localScale = Vector3.one;

        new_text.text = "["+ (int) Time.time + "] :" + data;

        (new_text.transform as RectTransform).SetAsFirstSibling();

        list.Add(new_text);
    }

    public void mostrar_ocultar()
    {
        gameObject.SetActive(!this.gameObject.activeSelf);
    }

    public void Clear()
    {
        foreach (Text t in list)
            Destroy(t.gameObject);
        list.Clear();
    }

}
