using UnityEngine;

public class CAConstants
{

	public const float kMaxScale = 2.4f;
	public const float kMoveupScale = 1.15f;
	public const float kSelectedScale = 1.5f;
	public const float kZoomedScale = 2f;
	public const float kUnselectedScale = 1f;
	public const float kUnselectedCoverflowScale = 0.7f;
	
	public const float kMoveupSelectedTime = 0.3f;		// time to move card from unselected to the moveup state
	public const float kMovedownTime = 0.75f;			// time to move card from selected to unselected state
	public const float kMoveZoomedTime = 0.3f;  		// time to zoom card from selected to zoomed state	
	public const float kCoverflowTime = 0.4f;			// card transit time over the coverflowed cards
	
	public const float kLargeTime = 10.0f;				// large time used to make some interpolator behaviors more consistent
	
	public const float kMoveDownPolyFactor = 3.5f;
	public const float kMoveupSelectedPolyFactor = 3.5f;
	public const float kReshufflePolyFactor = 1.5f;
	
	public const float kZoomDragThreshhold = 44.0f;		// required threshhold for vertical drag when in Selected state
	public const float kCoverflowSwipeThreshhold = 0.06f;// required threshhold for horizontal drag when in UNDEFINED/SELECTED state
	
	public const int kTransparentBgDepth = 1000;		// depth at which the tranparent background is placed - maximum UIPanel children is 1000 so can't go farther 

	public const float kThumbsUpEaseFactor		= 0.15f;// thumbs up xy gain
	public const float kRestingInterp			= 0.3f;

	public const float kMaxFadeAlpha			= 0.7f;	// max alpha used to fade base card container in cart mode

    public const float kReshuffleDelay			= 1.5f;	// wait time after the card has been swirled out before starting the cart slide
    
	public const int kTransparentLayerDepth		= 6;	// depth of transparebt layer above base layer
	public const int kDragHandlerDepth          = 8;    // depth of un selected card drag handlers
	public const int kScrollViewDepth           = 1;    // depth for scrollview to limit drag to items on screen
	public const int kTopCardDepth				= 7;	
	
	public const float kSwirlDuration           = 0.5f; // swirl time for each card
	public const float kInterSwirlDuration      = 0.2f; // pause time before starting part 2
}
