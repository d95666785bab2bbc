/*
 * Exposes a UI Text field and a SetText entry taking a string.
 */
using UnityEngine;
using UnityEngine.UI;

public class Comp_DescriptionsController : MonoBehaviour
{
    public Text text;
    public void SetText(string tring)
    {

    }
}
