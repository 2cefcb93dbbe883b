/*
 * Base for obstacles: each subclass names the input that clears it, reacts in ChildInteract and
 * resets itself in OnPlace. Interact runs the subclass reaction first and then raises the static
 * OnInteract event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

abstract public class ObjectSuperClass : MonoBehaviour
{
    public static event Action OnInteract = () => { };
    /// <summary>
    /// Stays NONE until a subclass sets it in Start.
    /// </summary>
    [HideInInspector] public ObjectType objectType = ObjectType.NONE;
    protected bool wasDisabled = false;

    public abstract InputType GetInputType();
    abstract protected void ChildInteract();
    public abstract void OnPlace();

    virtual public void SetInputType(bool right) { }

    public bool GetWasDisabled() { return wasDisabled; }

    public void Interact()
    {
        this.ChildInteract();

        OnInteract();
    }

    protected IEnumerator DisableAfterTime(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        this.gameObject.SetActive(false);
    }
}
