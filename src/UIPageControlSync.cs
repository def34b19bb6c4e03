/*
 * Keeps a UIPageControl dot indicator in step with which child of a scrolling list is showing.
 * Start finds the enclosing UIScrollView, subscribes to either centring or drag-finished events,
 * and locates the nearest UIPageControl through a breadth-first walk of the hierarchy. Each event
 * then calls UpdateData, which writes the child count and current index into the indicator.
 * Utility and TransformComparer provide that hierarchy search and the ordering its visited list
 * needs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("NGUI/Interaction/Page Control Sync")]
public class UIPageControlSync : MonoBehaviour
{
	UIPageControl pagecontrol;
	UIScrollView scrollview;
	
	void Start () 
	{
		if (transform.parent == null)
		{
			Debug.LogError("UIPageControlSync must be nested somewhere under an UIScrollView", this);
			return;
		}
		
		// Starting from the parent means a UIScrollView on this object itself is not picked up.
		scrollview = NGUITools.FindInParents<UIScrollView>(transform.parent);
		
		if (scrollview == null)
		{
			Debug.LogError("UIPageControlSync must have an UIScrollView parent higher in the hierarchy", this);
			return;
		}
		
		UICenterOnChild ch = GetComponent<UICenterOnChild>();
		
		// A UICenterOnChild that pages (threshold above zero) reports the centred child directly;
		// otherwise the index has to be worked out from the scroll position when a drag ends.
		if (ch && ch.nextPageThreshold > 0)
		{
			ch.onCenter += OnCenterCallback;
		}
		else
		{
			scrollview.onDragFinished += OnDragFinished;
		}
		
		pagecontrol = Utility.FindComponentInRelative<UIPageControl>(transform);
		
		// The event handlers are already subscribed at this point, so disabling relies on the
		// enabled checks in the two callbacks.
		if (pagecontrol == null)
		{
			Debug.LogError("UIPageControlSync needs a Pagecontrol to work. Disabling component.", this);
			this.enabled = false;
			
			return;
		}

		UpdateData();
	}
	
	void OnDragFinished ()
	{
		if (enabled) UpdateData();
	}
	
	void OnCenterCallback(GameObject centeredObject)
	{
		if (enabled) UpdateData(centeredObject);
	}
	
	public void UpdateData(GameObject centeredObject = null)
	{
		if (pagecontrol == null || scrollview == null)
		{
			return;
		}
		
		int index = 0;
		if (null == centeredObject)
		{
			index = NGUIToolsExt.CalculateScrollViewCurrentIndex(scrollview, this.transform);
		}
		else
		{
			index = this.GetIndexInScrollView(centeredObject.transform);
		}
		
		// steps is the number of direct children and value the zero-based index: with five
		// children and the third one centred this gives steps 5, value 2.
		pagecontrol.steps = this.transform.childCount;
		pagecontrol.value = index;
		pagecontrol.offset = 14;
	}
	
	/// <summary>
	/// Returns the position of trans among this transform's direct children, or -1 when it is not a
	/// direct child.
	/// </summary>
	private int GetIndexInScrollView(Transform trans)
	{
		int cachedIndex = -1;
		for (int i = 0; i < transform.childCount; ++i)
		{
			if (trans == transform.GetChild(i))
			{
				cachedIndex = i;
				break;
			}
		}
		
		return cachedIndex;
	}
}

public static class Utility
{
	public static T FindComponentInRelative<T> (Transform root)
    	where T : Component
	{
		// Each step expands both the children and the parent of a transform, so the search also
		// reaches siblings and their subtrees, nearest first, beginning with root itself.
		Queue<Transform> transformsToCheck = new Queue<Transform>();
		
		Transform curTransform = null;
		
		// sorted array of parent that have been checked
		List<Transform> visitedParents = new List<Transform>();
		IComparer<Transform> comparer = new TransformComparer();
		
		// push root
		transformsToCheck.Enqueue(root);
		
		// Breadth first search
		while (transformsToCheck.Count > 0)
		{
			// pop
			curTransform = transformsToCheck.Dequeue();
			
			// try to find in cache
			if (visitedParents.BinarySearch(curTransform, comparer) < 0)
			{
				// cache this parent
				visitedParents.Add(curTransform);

				visitedParents.Sort(comparer);
			}
			else
			{
				// has seen this. continue the loop
				continue;
			}
			
			T uipc = curTransform.GetComponent<T>();
			
			// did the check find nothing
			if (uipc == null)
			{
				// push all children games in
				for (int cIndex = 0; cIndex < curTransform.childCount; ++cIndex)
				{
					transformsToCheck.Enqueue(curTransform.GetChild(cIndex));
				}
				
				// push parent
				if (curTransform.parent != null)
				{
					transformsToCheck.Enqueue(curTransform.parent);
				}
			}
			else
			{
				return uipc;
			}
		}
		
		return null;
	}
	
}
	
public class TransformComparer : IComparer<Transform>
{
	public int Compare(Transform left, Transform right)
	{
		// Orders by hash code only so the visited list can be kept sorted for BinarySearch.
		return left.GetHashCode().CompareTo(right.GetHashCode());
	}
}
