using UnityEngine;

/// <summary>
/// Turns this frame's Input.touches into OnTouchBegan, OnTouchMoved and OnTouchEnded calls, one per
/// touch in that phase. Stationary touches give no call; a cancelled touch ends.
/// </summary>
public class UIViewController : MonoBehaviour
{
	protected virtual void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			UITouch uiTouch = new UITouch();
			uiTouch.ConvertTouch(touch);
			switch (touch.phase)
			{
				case TouchPhase.Began:
					OnTouchBegan(uiTouch);
					break;
				case TouchPhase.Moved:
					OnTouchMoved(uiTouch);
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					OnTouchEnded(uiTouch);
					break;
			}
		}
	}

	public virtual void OnTouchBegan(UITouch touch)
	{
	}

	public virtual void OnTouchMoved(UITouch touch)
	{
	}

	public virtual void OnTouchEnded(UITouch touch)
	{
	}
}
