/*
 * Moves this object vertically within the range contentOverflowY to 0 in response to mouse-wheel
 * or touch input, with drag resistance past either bound and an eased spring-back.
 * ScrollController fills any unset bounds, then tries the wheel, then inertia when no finger is
 * down, then the first touch. Dragging updates scrollVelocity, lifting the finger records the
 * time, and inertia decays that velocity afterwards. SpringToEdge clears the velocity whenever it
 * tweens the object back inside.
 */
using UnityEngine;
using Holoville.HOTween;

namespace ALRATO.Handlers
{
	public class FSScrollController : MonoBehaviour
	{

		private static float SCROLL_RESISTANCE_COEFFICIENT = 0.8f;
		private static float SPEED_ADJUSTMENT_COEFFICIENT = 20.0f;
	
		/// <summary>
		/// Lowest allowed y; the highest is 0.
		/// </summary>
		public float contentOverflowY;		
		public float contentHeight;			
		public float viewHeight;
		private float elasticSpringBackTime = .3f;	
		public float inertiaDuration = .95f;
		private Vector3 scrollPosition;
		private float scrollVelocity;
		private float timeTouchPhaseEnded;
		
		private void setupBounds()
		{				
			// A zero value means unset, so the full height of the main orthographic camera is
			// used; for example, size 5 gives 10.
			if (viewHeight==0)
			{		
				viewHeight = Camera.main.orthographicSize*2;
			}
			if (contentHeight==0)
			{				
				contentHeight=viewHeight;
			}
			if (contentOverflowY ==0)
			{
				CalcContentOverflow();
				
			}
			// Content shorter than the view would give a positive value, so clamping to 0 leaves
			// no room to scroll.
			if (contentOverflowY >0)
			{
				contentOverflowY = 0;
			}	
			
		}
		
		public void CalcContentOverflow()
		{
			contentOverflowY = - (contentHeight - viewHeight);
		}

		public void Reset() 
		{
			// Zeroing these makes the next setupBounds call recompute them.
			viewHeight = 0;
			contentHeight =0;
			contentOverflowY = 0;
		}
		
		public bool ScrollController()
		{
			setupBounds();		
			scrollPosition = gameObject.transform.position;
			if (HandleScrollWheel()) {
				return true;
			}

			if (HandleNoTouches()) 
			{
				return false;
			}

			return HandleMultipleTouches();
		}

		bool HandleScrollWheel() {
			float scroll = Input.GetAxis("Mouse ScrollWheel");
			if(scroll!=0.0f)
			{
				scrollPosition = gameObject.transform.position;
				scrollPosition +=  Vector3.down * scroll * 20;
				gameObject.transform.position = scrollPosition;
				SpringToEdge();
				return true;
			}
			return false;
		}
		
		bool HandleNoTouches() 
		{
			if (Input.touchCount<1)
			{
				if (scrollVelocity!=0.0f)
				{
					// Velocity falls linearly to zero over inertiaDuration; for example, 0.475 s
					// after release with the default 0.95, it is half of scrollVelocity.
					float timePassed = (Time.time-timeTouchPhaseEnded)/inertiaDuration;
					float velocity = Mathf.Lerp(scrollVelocity, 0, timePassed);
					scrollPosition.y -= velocity*Time.deltaTime;
					if (timePassed>=1.0f)
					{
						scrollVelocity = 0;
					}
					SpringToEdge();
			    	gameObject.transform.position = scrollPosition;
				}
				
				return true;
			}
			return false;
		}

		void HandleTouchPhaseBegan() 
		{
			Debug.Log("[SC] Scrolling");
			scrollVelocity = 0.0f;
		}
		 
		void HandleTouchPhaseMoved(Touch touch)
		{
			Debug.Log("[SC] Scrolling - Movement");
			float updatedDrag = scrollPosition.y;

			float delta = touch.deltaPosition.y;
			delta = delta / SPEED_ADJUSTMENT_COEFFICIENT;
			updatedDrag -= delta;
			
			print("DRAG"+updatedDrag);
			// Past either bound, 0.8 of the step is added back, so only a fifth applies: a
			// 40-pixel move shifts the object 2 units inside the bounds and 0.4 outside.
			if (scrollPosition.y>0)
			{
				updatedDrag += SCROLL_RESISTANCE_COEFFICIENT*delta;				
			}
			else if (scrollPosition.y<contentOverflowY)
			{
				updatedDrag += SCROLL_RESISTANCE_COEFFICIENT*delta;				
			}
			
			print("Resistance: "+(SCROLL_RESISTANCE_COEFFICIENT*delta));
			print("Adjusted Drag = "+updatedDrag);
			scrollPosition.y = updatedDrag;

			float speed = touch.deltaPosition.y/SPEED_ADJUSTMENT_COEFFICIENT/touch.deltaTime;	
			// Blends 80% of the latest speed with 20% of the previous speed; for example, a new
			// speed of 100 and an old one of 50 give 90.
			scrollVelocity = speed * .8f + 0.2f*scrollVelocity;	
		}
		
		void HandleTouchPhaseEnded() 
		{
			Debug.Log("[SC] Scrolling Ended");
			// Inertia decay in HandleNoTouches counts from this time.
			timeTouchPhaseEnded = Time.time;
			SpringToEdge();
		}

		void SpringToEdge()
		{
			TweenParms parms = new TweenParms();
			if (scrollPosition.y > 0)
			{
				// Clearing the velocity stops inertia from pushing further while the tween pulls
				// the object back.
				scrollVelocity = 0;	
				parms.Prop("position", new Vector3(scrollPosition.x, 0f, scrollPosition.z));
				parms.Ease(EaseType.EaseOutCubic);			
				HOTween.To(gameObject.transform, elasticSpringBackTime, parms);
			}
			else if (scrollPosition.y<contentOverflowY)
			{
				scrollVelocity = 0;	
				parms.Prop("position", new Vector3(scrollPosition.x, contentOverflowY, scrollPosition.z));
				parms.Ease(EaseType.EaseOutCubic);			
				HOTween.To(gameObject.transform, elasticSpringBackTime, parms);
			}
		}

		bool HandleMultipleTouches()
		{
			bool isScroll = false;
			// HandleNoTouches has already returned for zero touches, so index 0 exists.
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began) 
			{
				HandleTouchPhaseBegan();
				isScroll = true;
			} 
			else if (touch.phase == TouchPhase.Moved) 
			{
				HandleTouchPhaseMoved(touch);
				// Moves under 3 pixels are not reported as scrolling, though the position still
				// follows them.
				isScroll = Mathf.Abs(touch.deltaPosition.y) >= 3 ? true : false;
			} 
			else if (touch.phase == TouchPhase.Ended) 
			{
				HandleTouchPhaseEnded();
				isScroll = false;
			}
			gameObject.transform.position = scrollPosition;
			return isScroll;
		}
	}
}
