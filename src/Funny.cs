/*
 * Abstract base for the map events that Map.DoFunnySomething fires. DoSomething does nothing
 * unless a subclass overrides it.
 */
using UnityEngine;

public abstract class Funny : MonoBehaviour {

    public virtual void DoSomething()
    { 
    
    }
}
