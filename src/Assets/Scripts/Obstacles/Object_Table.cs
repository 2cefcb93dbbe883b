/*
 * A table cleared by a downward swipe; interaction only marks it disabled, and each placement
 * clears that flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Object_Table : ObjectSuperClass
{
    public void Start()
    {
        objectType = ObjectType.TABLE;
    }

    public override InputType GetInputType()
    {
        return InputType.SWIPE_DOWN;
    }

    override protected void ChildInteract()
    {
        wasDisabled = true;
    }

    public override void OnPlace()
    {
        wasDisabled = false;
        Vector3 v = transform.localScale;
        // About half of all placements mirror the table horizontally.
        v.x = Mathf.Abs(v.x) * (UnityEngine.Random.value < 0.5f ? 1 : -1);
        transform.localScale = v;
    }
}
