/*
 * Like DamagePopup without the font size. On Start the object destroys itself after duration
 * seconds and spawns textMesh as a child carrying damage and textColor.
 */
using UnityEngine;

public class PopUPText : MonoBehaviour
{
    public GameObject textMesh;

    public string damage = string.Empty;

    [Tooltip("text pop up duration")]
    public float duration = 0.5f;
    public Color textColor = Color.red;


    void Start()
    {

        Destroy(gameObject, duration);
        GameObject go = Instantiate(textMesh, transform.position, transform.rotation, transform);
        go.GetComponent<TMPro.TextMeshPro>().text = damage;

        go.GetComponent<TMPro.TextMeshPro>().color = textColor;
    }


}
