using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Oscillator : MonoBehaviour
{

    public float m_Amplitude = 1f;
    public float m_Period = 1f;
    public Vector3 m_Direction;

    /// <summary>
    /// Oscillates along m_Direction with m_Amplitude and a period of m_Period seconds.
    /// </summary>
    public Oscillator()
    {
        m_Direction = Vector3.up; 
    }

    void Start()
    {
        // The component removes itself in the scene named "Tienda".
        if(SceneManager.GetActiveScene().name == "Tienda")
        {
            Destroy(this);
        }
    }

    void FixedUpdate()
    {
        // Adds the sine offset to the current position each step instead of a fixed base, so the
        // motion accumulates rather than swinging about a fixed point.
        Vector3 pos = transform.position + m_Direction * m_Amplitude * Mathf.Sin(2 * Mathf.PI * Time.time/ m_Period);

        transform.position = pos;
    }


}
