/*
 * A drunk obstacle cleared by a left or right swipe, as chosen through SetInputType; when swiped
 * it animates and deactivates after waitTime.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Object_DrunkGuy : ObjectSuperClass
{
    private Animator anim;
    private bool isRight = false;
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private float waitTime = 0.5f;

    public void Start()
    {
        anim = GetComponent<Animator>();
        objectType = ObjectType.DRUNK;
    }

    public override InputType GetInputType()
    {
        return isRight ? InputType.SWIPE_RIGHT : InputType.SWIPE_LEFT;
    }

    override protected void ChildInteract()
    {
        anim.SetTrigger("Swiped");
        wasDisabled = true;
        StartCoroutine(this.DisableAfterTime(waitTime));
    }

    override public void OnPlace()
    {
        wasDisabled = false;
        int s = Mathf.RoundToInt(UnityEngine.Random.value * (sprites.Length - 1));
        GetComponent<SpriteRenderer>().sprite = sprites[s];
        Vector3 v = transform.localScale;
        // Facing follows isRight: x scale is negative for right and positive for left, so
        // SetInputType must run before OnPlace for the flip to match the swipe direction.
        v.x = Mathf.Abs(v.x) * (isRight ? -1 : 1);
        transform.localScale = v;
    }

    override public void SetInputType(bool right)
    {
        isRight = right;
    }
}
