/*
 * Shows a random sprite from the first five entries of images, then picks another each time cont,
 * which grows by 0.5 per frame, equals timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Changer : MonoBehaviour
{
    public Image toChange;
    public Sprite[] images;
    public float timer;
    public float cont=0;

    void Start()
    {
        toChange = GetComponent<Image>();
        toChange.sprite = images[UnityEngine.Random.Range(0, 5)];
    }

    void Update()
    {
        if(cont == timer)
        {
            toChange.sprite = images[UnityEngine.Random.Range(0, 5)];
            cont = 0;
        }

        cont += 0.5f;
    }
}
