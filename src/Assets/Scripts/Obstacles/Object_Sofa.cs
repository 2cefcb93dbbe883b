/*
 * A sofa cleared by an upward swipe; interaction only marks it disabled and leaves it active, and
 * each placement clears that flag and picks a random sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Object_Sofa : ObjectSuperClass
{
    [SerializeField] private Sprite[] sprites;

    public void Start()
    {
        objectType = ObjectType.SOFA;
    }

    public override InputType GetInputType()
    {
        return InputType.SWIPE_UP;
    }

    override protected void ChildInteract()
    {
        wasDisabled = true;
    }

    override public void OnPlace()
    {
        wasDisabled = false;
        int s = Mathf.RoundToInt(UnityEngine.Random.value * (sprites.Length-1));
        GetComponent<SpriteRenderer>().sprite = sprites[s];
    }
}
