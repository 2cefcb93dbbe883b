/*
 * A trash cup cleared by a tap, which plays its animation and deactivates after waitTime.
 */
using UnityEngine;

public class Object_Cup : ObjectSuperClass
{
    private Animator anim;
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private float waitTime = 0.5f;

    public void Start()
    {
        anim = GetComponent<Animator>();
        objectType = ObjectType.TRASH;
    }

    public override InputType GetInputType()
    {
        return InputType.TAP;
    }

    override protected void ChildInteract()
    {
        anim.SetTrigger("Tapped");
        wasDisabled = true;
        StartCoroutine(this.DisableAfterTime(waitTime));
    }

    override public void OnPlace()
    {
        wasDisabled = false;
        transform.localScale = Vector3.one;
        // Rounds Random.value times the last index: with three sprites 0.2 maps to 0 and 0.3 to 1,
        // so each end sprite is half as likely as the middle one.
        int s = Mathf.RoundToInt(UnityEngine.Random.value * (sprites.Length-1));
        GetComponent<SpriteRenderer>().sprite = sprites[s];
    }
}
