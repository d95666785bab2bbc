/*
 * Base component for objects that react to touch. On Start it registers with the shared
 * TouchController. The controller then calls aceptedSelect and Began when a touch starts on the
 * object, and Moved, Stationary, Ended or Canceled as that finger changes phase. Each callback
 * sets the public flags down, deggres and up so other code can poll what just happened. Subclasses
 * override the callbacks and use Start2 in place of Start.
 */
using UnityEngine;

public class AgentTouch : MonoBehaviour
{
    public bool isDebug;

    /// <summary>
    /// Last touch handed to this agent; its fingerId is how the controller matches later phases to
    /// it.
    /// </summary>
    public Touch t;

    /// <summary>
    /// When one touch hits several agents, the highest value wins; it also sets the agent's place
    /// in the controller's list.
    /// </summary>
    public int prioridad;

    public bool press;

    public bool down;

   

    public bool up;

    public bool deggres;

    

    // Start is called before the first frame update
    void Start()
    {
        TouchController controller = TouchController.instance;

        if(controller)
        {
            controller.AddList(this);
        }
        else
        {
            Debug.LogError("TouchController NOT INSTANTIATED");
        }

        Start2();
    }


    /// <summary>
    /// Hook for subclasses, run after registration, since Start itself is not virtual.
    /// </summary>
    public virtual void Start2() { }



    public void aceptedSelect(Touch t)
    {
        if(isDebug)
        Debug.Log("aceptedSelect");

        this.t = t;
        press = true;
        down = true;
      
    }
    public void notAceptedSelect()
    {
        if (isDebug)
            Debug.Log("notAceptedSelect");


        press = false;
        down = false;
    }

    public virtual void Began()
    {
        if (isDebug)
            Debug.Log("Began");

        down = true;
        deggres = false;
        up = false;
    }

    public virtual void Moved(Touch t)
    {
        if (isDebug)
            Debug.Log("Moved");


        this.t = t;
        deggres = true;
        down = false;
        up = false;

    }

    public virtual void Stationary()
    {
        if (isDebug)
            Debug.Log("Stationary");


        deggres = false;
        down = false;
        up = false;

    }
    public virtual void Ended(bool selected)
    {
        if (isDebug)
            Debug.Log("Ended");

        up = true;
        deggres = false;
        down = false;

    }

    public virtual void Canceled()
    {
        if (isDebug)
            Debug.Log("Canceled");

       
        up = false;
        deggres = false;
        down = false;
    }

}
