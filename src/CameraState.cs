/*
 * Sends movement input to the local player's hero, or to a free-roaming observer view while that
 * hero is dead, and points the camera controller at whichever one is moving. InitGame is
 * registered with GameEvent in Awake. Its callback stores the local player, places the camera on
 * it and subscribes to the player's death and revive events; in AllyView it also subscribes to
 * target selection. Update reads the Horizontal and Vertical axes each frame and hands them to
 * Move, which picks the receiver from mode_observer. Until that callback runs, localObserver is
 * unset and Update does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CameraState : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last CameraState to wake overwrites any earlier one.
    /// </summary>
    public static CameraState instance;

    public ViewLocalObserver viewLocalObserver_prefab;
    private ViewLocalObserver viewLocalObserver;

    public CameraControl cameraController;

    public bool mode_observer;
    NetObserverPlayer localObserver;

    bool keyboardInput;
    public TypeView TypeView;

    public PanelGame_TargetsController targetsController; 

    public System.Action<bool> eventKeyboardInput;

    /// <summary>
    /// Reads false whenever enableKeyImput is off, whatever value is stored. Setting it stores the
    /// value and fires eventKeyboardInput even when the value has not changed.
    /// </summary>
    public bool HasKeyboardInput
    {
        get
        {
            if (enableKeyImput)
                return keyboardInput;
            return false;
        }
        set
        {
            keyboardInput = value;
            if (eventKeyboardInput != null)
                eventKeyboardInput(keyboardInput);
        }
    }

    public bool enableKeyImput = true;     
    private void Awake()
    {
        instance = this;
        // Only AllyView looks up the targets panel, and InitGame subscribes to it under the same
        // condition, so other views never touch targetsController.
        if (TypeView == TypeView.AllyView)
        {
            targetsController = FindObjectOfType<PanelGame_TargetsController>();
        }
        mode_observer = false;
        GameEvent.AddEventInitGame(InitGame);
    }

    private void Start()
    {
        HasKeyboardInput = true;
    }

    public void InitGame()
    {
        StartCoroutine(HeroContend.LocalObserverPlayer((localPlayer) =>
        {
            localObserver = localPlayer;

            CameraSetPosition();

            localObserver.eventHeroDead += HeroLocalDead;
            localObserver.eventHeroRevive += HeroLocalRevive;

            if (TypeView == TypeView.AllyView)
            {
                targetsController.eventOnSelect += OnSelectTarget;
            }
        }));               
    }

    void OnSelectTarget(PanelGame_Target_Player obj)
    {
        // The camera jumps to a selected ally only while the local hero is dead, and only if the
        // selected entry has a hero.
        if (localObserver && localObserver.IsDead() && obj.hero)
        {            
            cameraController.SetPosition(obj.hero.transform.position);
            cameraController.target = obj.hero.transform;
        }       
    }

    public void CameraSetPosition()
    {
        cameraController.SetPosition(localObserver.transform.position);
        cameraController.SetRotation(localObserver.transform.rotation);
        cameraController.target = localObserver.transform;
    }

    /// <summary>
    /// In LocalView an observer body is spawned at the dead hero's position and rotation, and the
    /// camera follows it. Other views only switch mode_observer and keep the camera target
    /// unchanged.
    /// </summary>
    public void HeroLocalDead(DataHeroDead dataHeroDead)
    {
        mode_observer = true;
        if (TypeView == TypeView.LocalView)
        {
            //MODE OBSERVER                        
            viewLocalObserver = Instantiate(viewLocalObserver_prefab, localObserver.transform.position, localObserver.transform.rotation);
            cameraController.target = viewLocalObserver.transform;
        }
    }
    public void HeroLocalRevive()
    {
        mode_observer = false;

        // Only LocalView created viewLocalObserver in HeroLocalDead, so only LocalView destroys it
        // here.
        if (TypeView == TypeView.LocalView)
        {
            Destroy(viewLocalObserver.gameObject);
        }

        StartCoroutine(Camera_position());
    }

    /// <summary>
    /// Waits half a second before moving the camera back onto the revived hero and following it
    /// again.
    /// </summary>
    IEnumerator Camera_position()
    {
        yield return new WaitForSeconds(0.5f);
        cameraController.SetPosition(localObserver.transform.position);
        cameraController.target = localObserver.transform;
    }
    public void Move(Vector2 move)
    {
        // Caps input length at 1 so diagonal input is no faster than straight input; for example
        // (1,1) has magnitude about 1.41 and becomes about (0.71,0.71).
        if(move.magnitude > 1.0f)
        {
            move.Normalize();
        }
        if (!mode_observer)
        {
            if (localObserver)
            {                
                localObserver.Hero().Controller().horizontal = move.x;
                localObserver.Hero().Controller().vertical = move.y;
            }
        }
        else
        {
            // Outside LocalView no observer body exists, so input is dropped while the hero is
            // dead.
            if (TypeView == TypeView.LocalView)
            { 
                 viewLocalObserver.horizontal = move.x;
                viewLocalObserver.vertical = move.y;
            }              
        }
    }

    private void Update()
    {       
        if (localObserver)
        {
            // Input is ignored when keyboard input is off, after the game has ended, or before it
            // has started.
            if (!HasKeyboardInput) return;
            if (GameEvent.IsEndGame) return;
            if (!GameEvent.IsInitGame) return;

            float horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
            float vertical = CrossPlatformInputManager.GetAxis("Vertical");
            Move(new Vector2(horizontal, vertical)); 
        }
    }
}
