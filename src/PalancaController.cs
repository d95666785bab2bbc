/*
 * Hosts the movement stick. It is shown only while keyboard input is off, forwards touch begin and
 * end to PalancaCentro, and passes the stick's move vector on to CameraState. When the match ends
 * it is disabled and hidden.
 */
using UnityEngine;
using UnityEngine.AI;

public class PalancaController : UI_GamePlay
{
    public AgentTouchEvent ate;
    public PalancaCentro centro;
    public RectTransform rt;
    [HideInInspector]
    public Canvas _canvas;
    private CameraState cameraState;
    /// <summary>
    /// Resolved lazily from the parent hierarchy on first access, then cached.
    /// </summary>
    public Canvas canvas
    {
        get
        {
            if (!_canvas)
            {
                _canvas = GetComponentInParent<Canvas>();
            }
            return _canvas;
        }
    }
    void Awake()
    {
        gameObject.SetActive(true);
    }
    public void Active(bool active)
    {
        if (gameObject.activeSelf != active) gameObject.SetActive(active);
    }
    void Start()
    {
        cameraState = CameraState.instance;
        OnTecladoImput(cameraState.HasKeyboardInput);
        // Applies the current input mode once, then follows later changes.
        cameraState.eventKeyboardInput += OnTecladoImput;
        GameEvent.AddEventEndGame(EventEndGame);
    }

    void OnTecladoImput(bool enableTecladoImput)
    {
        Active(!enableTecladoImput);
    }

    public void EventEndGame(int theam_victory)
    {
        habilitado = false;
        Hide();
    }

    public void Began()
    {
        centro.Posicionar();
    }
    public void Ended()
    {
        centro.Resetear();
    }
    public void Move(Vector2 move)
    {
        cameraState.Move(move);
    }
}
