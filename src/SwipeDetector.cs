/*
 * Detects left and right swipes on this object from NGUI drag events. A drag start resets
 * TouchInfo at the last touch position, and every drag delta is checked by
 * processTouchInfoWithTouch. The first success raises OnSwipe once per drag.
 */
using UnityEngine;

public class SwipeDetector: MonoBehaviour {
	TouchInfo touchInfo;
	public float swipeVelocity;
	public SwipeDirection swipesToDetect = SwipeDirection.All;
	public float timeToSwipe = 0.5f;
	public float allowedVariance = 35f;
	public float minimumDistance = 40f;
	public OnSwipeAction OnSwipe;

	public delegate void OnSwipeAction(SwipeDirection direction);
	
	void Start(){
		UIEventListener.Get (gameObject).onDragStart += onDragStart;
		UIEventListener.Get (gameObject).onDragEnd += onDragEnd;
		UIEventListener.Get (gameObject).onDrag += onDrag;
	}
	
	void onDragStart(GameObject go){
		m_isDragging = true;
		if (touchInfo == null){
			touchInfo= new TouchInfo (swipesToDetect);
		}
		
		touchInfo.resetWithTouch (UICamera.lastTouchPosition);
	}
	
	bool m_isDragging = false;
	void onDrag(GameObject go, Vector2 delta){
		if (processTouchInfoWithTouch(touchInfo, delta) == true && m_isDragging == true){
			touchInfo.swipeDetectionStatus = SwipeDetectionStatus.Done;
			if (OnSwipe != null ) {
				OnSwipe (touchInfo.completedSwipeDirection);
			}
			m_isDragging = false;
		}
	}
	
	void onDragEnd(GameObject go){
		m_isDragging = false;
	}

	/// <summary>
	/// Fails once more than timeToSwipe seconds have passed since the drag started; zero disables
	/// the limit. Each delta removes the opposite directions from the candidate flags. A single
	/// delta succeeds when its horizontal size exceeds minimumDistance and its vertical size stays
	/// under allowedVariance. Example: delta (-50, 10) clears Right and passes for Left, since 50
	/// &gt; 40 and 10 &lt; 35. swipeVelocity then becomes 50 / 0.5 = 100. Up and down are only
	/// cleared, never reported.
	/// </summary>
	bool processTouchInfoWithTouch(TouchInfo touchInfo, Vector2 deltaPosition){
		if(timeToSwipe > 0f && (Time.time - touchInfo.startTime > timeToSwipe)){
			touchInfo.swipeDetectionStatus = SwipeDetectionStatus.Failed;
			return false;
		}
		
		if(deltaPosition.x > 0){
			touchInfo.swipeDetectionState &= ~SwipeDirection.Left;
		}
		if(deltaPosition.x < 0){
			touchInfo.swipeDetectionState &= ~SwipeDirection.Right;
		}
		if(deltaPosition.y < 0){
			touchInfo.swipeDetectionState &= ~SwipeDirection.Up;
		}
		if(deltaPosition.y > 0){
			touchInfo.swipeDetectionState &= ~SwipeDirection.Down;
		}
		
		float deltaX = Mathf.Abs(deltaPosition.x);
		float deltaY = Mathf.Abs(deltaPosition.y);
		
		if((touchInfo.swipeDetectionState & SwipeDirection.Left) != 0 && deltaX > minimumDistance){
			if(deltaY < allowedVariance){
				touchInfo.completedSwipeDirection = SwipeDirection.Left;
				swipeVelocity = deltaX / timeToSwipe;
				return true;
			}else{
				touchInfo.swipeDetectionState &= ~SwipeDirection.Left;
			}
		}
		if((touchInfo.swipeDetectionState & SwipeDirection.Right) != 0 && deltaX > minimumDistance){
			if(deltaY < allowedVariance){
				touchInfo.completedSwipeDirection = SwipeDirection.Right;
				swipeVelocity = deltaX / timeToSwipe;
				return true;
			}else{
				touchInfo.swipeDetectionState &= ~SwipeDirection.Right;
			}
		}
		return false;
	}
}

class TouchInfo {
	public float startTime;
	public SwipeDirection swipeDetectionState;
	public SwipeDirection completedSwipeDirection;
	public SwipeDetectionStatus swipeDetectionStatus;
	SwipeDirection swipesToDetect;

	public TouchInfo(SwipeDirection swipesToDetect){
		this.swipesToDetect = swipesToDetect;
	}

	public void resetWithTouch(Vector2 position){
		startTime = Time.time;
		swipeDetectionState = swipesToDetect;
		swipeDetectionStatus = SwipeDetectionStatus.Waiting;
	}
}
