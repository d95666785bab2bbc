/*
 * Version label that shows "v " plus the application version. In play mode it keeps the first
 * instance, destroying later duplicates, and sets the text once. In the editor it refreshes the
 * text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CartelBeta : MonoBehaviour {
	static CartelBeta instance;
	public Text text;
	void Start () {
        if (Application.isPlaying)
        {
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;

            UpdateVersion();
        }
    }
	void Update()
    {
        if (!Application.isPlaying)
            UpdateVersion();
    }
    void UpdateVersion()
    {
        var newVersion = "v "+Application.version;
        // The text is only assigned when it differs, so the label is not rewritten every frame.
        if(!newVersion.Equals(text.text))
        {
            text.text = newVersion;
        }
    }
}
