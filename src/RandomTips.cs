/*
 * On Start, shows one entry of tips, picked at random, in tipText.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RandomTips : MonoBehaviour
{
    public Text tipText;
    

    [Header("Tips")]
    [TextArea]
    public string[] tips;
    
    

    void Start()
    {           
      // The integer Range excludes its upper bound, so the index lies from 0 to tips.Length - 1.
      var randomIndex  = Random.Range(0,tips.Length);                 
        tipText.text = tips[randomIndex];
        
    }

   
}
