/*
 * Turns on the PC tutorial object on Start; MovilTutorial is left as it is.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public GameObject PcTutorial;
    public GameObject MovilTutorial;
  
    void Start()=> PcTutorial.SetActive(true);

}
