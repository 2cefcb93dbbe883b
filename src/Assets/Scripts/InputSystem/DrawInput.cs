/*
 * Shows on-screen feedback for touch input. It listens to the static tap, hold and swipe events
 * and converts each screen position to a world point with its depth fixed at OffSetZ. It then
 * moves the matching child renderer to that point. Handlers are attached in Start and detached in
 * OnDestroy.
 */
using UnityEngine;

public class DrawInput : MonoBehaviour
{
    float OffSetZ = 20;
    private Transform tap;
    private Transform hold;
    private LineRenderer swipe;
    // Start is called before the first frame update
    void Start()
    {
        TouchNHoldDetector.OnHold += TouchNHoldDetector_OnHold;
        TouchNHoldDetector.OnTap += TouchNHoldDetector_OnTap;
        SwipeDetector.OnSwipe += SwipeDetector_OnSwipe;

        tap = transform.Find("TapRenderer");
        hold = transform.Find("HoldRenderer");
        // The three named children must exist under this object, and the swipe child needs a
        // LineRenderer.
        swipe = transform.Find("SwipeRenderer").GetComponent<LineRenderer>();
        swipe.startWidth = 0.1f;
        swipe.endWidth = 0.2f;
    }

    private void OnDestroy()
    {
        TouchNHoldDetector.OnHold -= TouchNHoldDetector_OnHold;
        TouchNHoldDetector.OnTap -= TouchNHoldDetector_OnTap;
        SwipeDetector.OnSwipe -= SwipeDetector_OnSwipe;
    }

    private void SwipeDetector_OnSwipe(SwipeDetector.SwipeData data)
    {
        Vector3 s = Camera.main.ScreenToWorldPoint(data.StartPosition);
        s.z = OffSetZ;
        Vector3 e = Camera.main.ScreenToWorldPoint(data.EndPosition);
        e.z = OffSetZ;

        // The swipe is drawn as one segment from its start to its end, with both points at the
        // same depth.
        var pos = new Vector3[] { s, e };
        swipe.SetPositions(pos);
    }

    private void TouchNHoldDetector_OnTap(TouchNHoldDetector.TouchData data)
    {
        Vector3 o = Camera.main.ScreenToWorldPoint(data.Position);
        o.z = OffSetZ;
        tap.position = o;
    }

    private void TouchNHoldDetector_OnHold(TouchNHoldDetector.TouchData data)
    {
        Vector3 o = Camera.main.ScreenToWorldPoint(data.Position);
        o.z = OffSetZ;
        hold.position = o;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
