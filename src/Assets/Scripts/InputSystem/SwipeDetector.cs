/*
 * Reports a press and release at least swipeDistance pixels apart as an OnSwipe event, whose
 * direction is the larger axis of the move; shorter moves raise nothing here.
 */
using System;
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{
    public struct SwipeData
    {
        public Vector2 StartPosition;
        public Vector2 EndPosition;
        public InputType Direction;
    }

    /// <summary>
    /// The empty starting handler lets Update raise the event even when nothing has subscribed.
    /// </summary>
    public static event Action<SwipeData> OnSwipe = (SwipeData a) => { };

    [SerializeField] private float swipeDistance = 50;
    private Vector2 startPosition;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
            startPosition = Input.mousePosition;
        if (!Input.GetMouseButtonUp(0))
            return;

        Vector2 endPosition = Input.mousePosition;
        if (Vector2.Distance(startPosition, endPosition) < swipeDistance)
            return;

        float x = endPosition.x - startPosition.x;
        float y = endPosition.y - startPosition.y;
        // A tie goes vertical. From (100, 100) to (160, 140), x is 60 and y is 40, which gives
        // SWIPE_RIGHT.
        InputType direction = Mathf.Abs(x) > Mathf.Abs(y)
            ? (x > 0 ? InputType.SWIPE_RIGHT : InputType.SWIPE_LEFT)
            : (y > 0 ? InputType.SWIPE_UP : InputType.SWIPE_DOWN);
        OnSwipe(new SwipeData() { StartPosition = startPosition, EndPosition = endPosition, Direction = direction });
    }
}
