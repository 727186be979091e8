/*
 * Exposes a touch API that reports real device touches when any exist and otherwise one emulated
 * touch built from the left mouse button. Update moves the emulated touch through Began, Moved or
 * Stationary, and Ended. On the frame after Ended it goes inactive.
 */
using UnityEngine;

public class Inputs : MonoBehaviour
{
	private bool isTouchActive = false;
	
	private static Inputs self;
	
	private Touch touch;
	
	private Vector2 lastPosition;
	
	public static int touchCount
	{
		get
		{
			if(Input.touchCount != 0)
				return Input.touchCount;
			if(self.isTouchActive)
				return 1;
			return 0;
		}
	}
	
	public static Touch[] touches
	{
		get
		{
			if(Input.touchCount != 0)
				return Input.touches;
			if(!self.isTouchActive)
				return new Touch[0];
			return new Touch[]{self.touch};
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		self = this;
		touch = new Touch();
		touch.fingerId = 0;
	}
	
	void Update () 
	{
		// Runs on the Update after a release, so the Ended phase stays visible for one cycle
		// before touchCount drops to 0.
		if(touch.phase == TouchPhase.Ended && isTouchActive)
		{
			isTouchActive = false;
			return;
		}
		if(Input.GetMouseButtonUp(0))
		{
			isTouchActive = true;
			touch.position = Input.mousePosition;
			touch.phase = TouchPhase.Ended;
			touch.deltaPosition = (Vector2)Input.mousePosition - lastPosition;
			lastPosition = Input.mousePosition;
			return;
		}
		if(Input.GetMouseButtonDown(0))
		{
			isTouchActive = true;
			touch.position = Input.mousePosition;
			touch.phase = TouchPhase.Began;
			touch.deltaPosition = Vector2.zero;
			lastPosition = Input.mousePosition;
			return;
		}
		if(isTouchActive)
		{
			// A move of more than 10 pixels since the last frame counts as Moved. Smaller moves
			// are Stationary but still update the position and delta.
			if(Vector2.Distance(lastPosition, Input.mousePosition) > 10.0f)
			{
				touch.position = Input.mousePosition;
				touch.deltaPosition = (Vector2)Input.mousePosition - lastPosition;
				lastPosition = Input.mousePosition;
				touch.phase = TouchPhase.Moved;
			}
			else
			{
				touch.position = Input.mousePosition;
				touch.phase = TouchPhase.Stationary;
				touch.deltaPosition = (Vector2)Input.mousePosition - lastPosition;
				lastPosition = Input.mousePosition;
			}
		}
	}
}
