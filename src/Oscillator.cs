using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Oscillator : MonoBehaviour
{

    public float m_Amplitude = 1f;
    public float m_Period = 1f;

    private Vector3 m_BasePosition;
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
        m_BasePosition = transform.position;

        // The component removes itself in the scene named "Tienda".
        if(SceneManager.GetActiveScene().name == "Tienda")
        {
            Destroy(this);
        }
    }

    void FixedUpdate()
    {
        // Adds the sine offset to the starting position, so the object swings about a fixed point.
        Vector3 pos = m_BasePosition + m_Direction * m_Amplitude * Mathf.Sin(2 * Mathf.PI * Time.time/ m_Period);

        transform.position = pos;
    }


}
