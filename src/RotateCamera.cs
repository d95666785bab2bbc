/*
 * Vertical drag control that turns the camera's parent around the y axis and scrolls a background
 * texture to match. It stays hidden until the match starts, finds the camera parent at that point,
 * and hides again at the end. Began reads the camera parent, so it must come after that.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateCamera : MonoBehaviour
{
    private Transform parent_camera;
    [Range(-20, 20)]
    public float desplazamiento;
    public float avance = 10;
    public float origen = 0;
    public float rotacion_y_camera;
    public AgentTouch touch;

    public Image baseScroll;
    private RectTransform rt_base;
    private Material m_baseScroll;

    public float yOffsetLast;
    public float yOffset = 0;
    public bool press = false;

    public void Start()
    {
        rt_base = baseScroll.rectTransform;
        // This 700 height is the divisor that turns drag distance into texture offset.
        rt_base.sizeDelta = new Vector2(1920, 700);
        rt_base.pivot = rt_base.anchorMax = rt_base.anchorMin = new Vector2(0.5f,0.5f);
        yOffsetLast = yOffset = 0;
        m_baseScroll = (baseScroll.material);
        gameObject.SetActive(false);

        GameEvent.AddEventInitGame(ShowRotateCamera);
        GameEvent.AddEventEndGame(EventEndGame);
    }
    public void EventEndGame(int theam_victory)
    {
        gameObject.SetActive(false);
    }
    public void ShowRotateCamera()
    {
        gameObject.SetActive(true);
        parent_camera = FindObjectOfType<CameraControl>().transform.parent;
    }

    void Update()
    {
        if (press)
        {
            desplazamiento = origen - touch.t.position.y;
            // Yaw is the start yaw plus the drag divided by screen height, times avance. A
            // 540-pixel drag on a 1080-high screen with avance 10 adds 5 degrees.
            parent_camera.transform.eulerAngles = new Vector3(parent_camera.transform.eulerAngles.x, rotacion_y_camera + desplazamiento / Screen.height * avance, parent_camera.transform.eulerAngles.z);
            UpdateMaterial();
        }
    }

    public void UpdateMaterial()
    {
        yOffset = yOffsetLast + desplazamiento / (rt_base.sizeDelta.y);
        m_baseScroll.SetTextureOffset("_MainTex", new Vector2(0, yOffset));
    }

    public void Began()
    {
        press = true;
        origen = touch.t.position.y;
        rotacion_y_camera = parent_camera.transform.eulerAngles.y;
    }
    public void Ended()
    {
        press = false;
        // Keeps the scrolled offset so the next drag continues from it.
        yOffsetLast = yOffset;
    }

    void OnDestroy()
    {
        if (m_baseScroll)
        {
            m_baseScroll.SetTextureOffset("_MainTex", new Vector2(0, 0));
        }
    }
}
