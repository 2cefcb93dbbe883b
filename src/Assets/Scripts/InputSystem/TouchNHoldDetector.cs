/*
 * Classifies each press: if it is still within swipeDistance after holdTime seconds, it fires
 * OnHold while down; if released earlier, it fires OnTap; if it moved that far, it fires neither.
 */
using System;
using UnityEngine;

public class TouchNHoldDetector : MonoBehaviour
{
    public struct TouchData
    {
        public Vector2 Position;
    }

    public static event Action<TouchData> OnTap = (TouchData a) => { };
    public static event Action<TouchData> OnHold = (TouchData a) => { };

    [SerializeField] private float holdTime = 0.3f;
    [SerializeField] private float swipeDistance = 50;
    private Vector2 startPosition;
    private float startTime;
    private bool moved;
    private bool held;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPosition = Input.mousePosition;
            startTime = Time.time;
            moved = false;
            held = false;
        }
        // moved stays set until the next press, so drifting out and coming back still cancels both
        // tap and hold.
        if (Vector2.Distance(startPosition, Input.mousePosition) >= swipeDistance)
            moved = true;
        // Once a hold has fired, the release raises no tap.
        if (moved || held)
            return;

        if (Input.GetMouseButton(0) && Time.time - startTime >= holdTime)
        {
            held = true;
            OnHold(new TouchData() { Position = startPosition });
        }
        else if (Input.GetMouseButtonUp(0))
        {
            OnTap(new TouchData() { Position = startPosition });
        }
    }
}
