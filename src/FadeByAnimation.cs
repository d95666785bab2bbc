using UnityEngine;

public class FadeByAnimation : MonoBehaviour
{

    public Animator _animator;
    public float timeTostartFade = 5.0f;
    void Start()
    {
        // The trigger fires once, timeTostartFade seconds after start. The animator decides what
        // fading looks like.
        Invoke("StartFade", timeTostartFade);
    }

    void StartFade()
    {
         _animator.SetTrigger("Start");
    }
}
