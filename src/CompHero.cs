/*
 * Base class for hero components. Instantiate and Activate each set a flag and then call an
 * overridable hook. Subclasses supply Hero().
 */
using UnityEngine;

public abstract class CompHero :MonoBehaviour
{
    public bool intantiated;
    public bool activated;
    public abstract Hero Hero();
    public void Instantiate()
    {
        intantiated = true;
        OnInstantiate();
    }
    public virtual void OnInstantiate()
    {

    }
    public void Activate()
    {
        activated = true;
        OnActivate();
    }
    public virtual void OnActivate()
    {

    }
}
