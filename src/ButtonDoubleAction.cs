/*
 * Turns two clicks on the attached Button within delay seconds into one onDoubleClick event,
 * showing the outline while the second click is awaited.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonDoubleAction : MonoBehaviour {
    public UnityEvent onDoubleClick;
    public float delay = 1f;
    public bool firstAction;
    public Outline outline;

    private void Awake() {
        GetComponent<Button>().onClick.AddListener(Click);
        Cancel();
    }

    public void Click() {
        if(!firstAction) {
            firstAction = true;
            outline.enabled = true;
            Invoke("Cancel", delay);
        } else {
            Cancel();
            onDoubleClick.Invoke();
        }
    }

    public void Cancel() {
        // Drops the pending timeout so it can't reset a newer first click.
        CancelInvoke("Cancel");
        firstAction = false;
        outline.enabled = false;
    }
    
}
