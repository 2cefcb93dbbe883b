/*
 * A spill cleared by a hold; it deactivates at once on interaction and has no per-placement state
 * to reset.
 */
using UnityEngine;

public class Object_Liquid : ObjectSuperClass
{
    public void Start()
    {
        objectType = ObjectType.LIQUID;
    }

    public override InputType GetInputType()
    {
        return InputType.HOLD;
    }

    override protected void ChildInteract()
    {
        this.gameObject.SetActive(false);
    }

    override public void OnPlace() { }
}
