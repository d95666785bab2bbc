/*
 * Base for popups that a coroutine can wait on. Show calls PopupShow, then yields one frame at a
 * time until the subclass calls EndPopup, as the panels here do from their animation events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class PopupWait<T> : MonoBehaviour
{
    public bool isEnd;

    public abstract void PopupShow(T data);

    public IEnumerator Show(T data)
    {
        isEnd = false;
        PopupShow(data);

        // If EndPopup is never called, the waiting coroutine never finishes.
        while (!isEnd)
        {
            yield return null;
        }
    }

    public void EndPopup()
    {
        isEnd = true;
    }
}
