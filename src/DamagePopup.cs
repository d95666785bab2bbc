/*
 * Short-lived floating number. On Start the object schedules its own destruction after duration
 * seconds and spawns the textMesh prefab as a child. It then writes damage, textColor and
 * TextFontSize into the child's TextMeshPro, so those fields must be set before Start runs.
 */
using UnityEngine;


public class DamagePopup : MonoBehaviour
{
    public GameObject textMesh;
    TMPro.TextMeshPro _textMesh;

    public string damage = string.Empty;

    public int TextFontSize = 4;

    public Color textColor = Color.red;

    [Tooltip("text pop up duration")]
    public float duration = 0.5f;


    void Start()
    {
      
        Destroy(gameObject, duration);
        GameObject go = Instantiate(textMesh, transform.position, transform.rotation, transform);
        go.GetComponent<TMPro.TextMeshPro>().text = damage;
        go.GetComponent<TMPro.TextMeshPro>().color = textColor;
        go.GetComponent<TMPro.TextMeshPro>().fontSize = TextFontSize;
    }


}
