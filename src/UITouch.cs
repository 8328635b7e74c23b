/*
 * Holds a copy of a Unity Touch's fields in a mutable class, and ConvertTouch overwrites all six
 * of them from the given touch.
 */
using UnityEngine;

public class UITouch  {

    public int fingerId;
    public int tapCount;
    public float deltaTime;
    public Vector2 position;
    public Vector2 deltaPosition;
    public TouchPhase phase;

    public void ConvertTouch(Touch touch)
    {
        this.fingerId = touch.fingerId;
        this.position = touch.position;
        this.deltaPosition = touch.deltaPosition;
        this.deltaTime = touch.deltaTime;
        this.tapCount = touch.tapCount;
        this.phase = touch.phase;
    }
}
