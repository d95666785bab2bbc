/*
 * Restores a map's scroll position from a stored DataPos. When disabled, it writes the current
 * position back into that same object and saves the app data.
 */
using UnityEngine;
using UnityEngine.UI;

public class Adv_ScrollView : MonoBehaviour
{
    public ScrollRect scrollView;

    /// <summary>
    /// NonSerialized keeps Unity from storing this reference with the scene; it is set only through
    /// SetPosition.
    /// </summary>
    [System.NonSerialized]
    DataPos postition;

    

    public void SetPosition(DataPos postition)
    {
        this.postition = postition;

        scrollView.horizontalNormalizedPosition = postition.x;
        scrollView.verticalNormalizedPosition = postition.y;
    }


    private void OnDisable()
    {
        // Skipped when SetPosition was never called.
        if(postition != null)
        {
            postition.x = scrollView.horizontalNormalizedPosition;
            postition.y = scrollView.verticalNormalizedPosition;
            DataStore1.SaveDataApp();
        }
    }
}
