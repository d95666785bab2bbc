/*
 * Holds the label and the button of one on-screen keypad key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_Num_Teclado : MonoBehaviour
{
    public Text num;
    public Button but;
}
