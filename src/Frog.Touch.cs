using UnityEngine;

public partial class Frog
{
    /// <summary>
    /// The steering touch: the first finger on the screen, or the left mouse button.
    /// </summary>
    bool getScreenTouchPos(out Vector2 tp)
    {
        if (Input.touchCount > 0)
        {
            tp = Input.GetTouch(0).position;
            return true;
        }
        if (Input.GetMouseButton(0))
        {
            tp = Input.mousePosition;
            return true;
        }
        tp = Vector2.zero;
        return false;
    }
}
