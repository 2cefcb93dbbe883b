/// <summary>
/// Gesture kinds: a tap, a hold, or a swipe's larger-axis direction.
/// </summary>
public enum InputType
{
    TAP,
    HOLD,
    SWIPE_LEFT,
    SWIPE_RIGHT,
    SWIPE_UP,
    SWIPE_DOWN
}
