/*
 * Scrolls its own GameObject vertically between a top bound of y = 0 and a bottom bound of
 * contentOverflowY, which is zero or negative. Touch and wheel handlers edit the buffered
 * scrollPosition, UpdateScrollPosition writes it to the transform, and SpringToEdge tweens the
 * object back with DOTween when it ends up past either bound. After a release, HandleNoTouches
 * keeps moving the object with a velocity that fades to zero over inertiaDuration.
 * SetCameraController must run before any handler that calls UpdateCameraColor.
 */
using UnityEngine;
using DG.Tweening;

public class ScrollController : MonoBehaviour
{
    public float inertiaDuration = 0.95f;
    private static float SCROLL_RESISTANCE_COEFFICIENT = 0.8f;
    private static float SPEED_ADJUSTMENT_COEFFICIENT = 50f;
    private float elasticSpringBackTime = 0.3f;

    public float contentOverflowY;
    public float contentHeight;
    public float viewHeight;
    private CameraController cameraController;

    private Vector3 scrollPosition;
    private float scrollVelocity;
    private float timeTouchPhaseEnded;

    public void SetCameraController(CameraController newCameraController)
    {
        cameraController = newCameraController;
    }

    void SetupBounds()
    {
        // Zero means unset here: the view height falls back to the full height of the orthographic
        // camera, and the content height falls back to the view height, which leaves no scroll
        // range.
        if (viewHeight == 0)
        {
            viewHeight = Camera.main.orthographicSize * 2;
        }
        if (contentHeight == 0)
        {
            contentHeight = viewHeight;
        }

        // Calc
        if (contentOverflowY == 0)
        {
            CalcContentOverflow();
        }

        // Content shorter than the view gives a positive overflow, which is clamped so the bottom
        // bound never lies above the top. Example: content 30 and view 10 give -20; content 8 and
        // view 10 give 2, clamped to 0.
        if (contentOverflowY > 0)
        {
            contentOverflowY = 0;
        }
    }

    public void CalcContentOverflow()
    {
        contentOverflowY = -(contentHeight - viewHeight);
    }

    public void Reset()
    {
        viewHeight = 0;
        contentHeight = 0;
        contentOverflowY = 0;
    }

    public void UpdateScrollController()
    {
        SetupBounds();
        // Resyncing from the transform on each call picks up any motion applied by a running
        // spring-back tween.
        scrollPosition = gameObject.transform.position;
    }
    //
    // Scroll
    //

    bool HandleTouches()
    {
        if (Input.touchCount < 1)
        {
            HandleNoTouches();
            return false;
        }
        return HandleMultipleTouches();
    }

    public void HandleScrollWheel()
    {
        // The mouseScroll input handles MacOS inertia
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0)
        {
            scrollPosition = gameObject.transform.position;
            // The wheel axis is scaled by 20 and lowers the object for positive values, so 0.1
            // moves y down by 2.
            scrollPosition += (Vector3.down * scroll) * 20;
            UpdateScrollPosition();
            SpringToEdge();
            cameraController.UpdateCameraColor();
        }
    }

    public void HandleNoTouches()
    {

        if (scrollVelocity != 0)
        {
            // r is the fraction of inertiaDuration elapsed since release, and Lerp clamps it, so v
            // falls linearly from the release velocity to 0. Example: velocity 100, 0.475 s after
            // release with the default 0.95 s, gives r = 0.5 and v = 50, about 0.83 units per
            // frame at 60 fps.
            float r = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
            float v = Mathf.Lerp(scrollVelocity, 0, r);

            scrollPosition.y -= v * Time.deltaTime;

            // Stop Velocity after Inertia Duration has passed
            if (r >= 1)
            {
                scrollVelocity = 0;
            }
            // Past a bound, SpringToEdge zeroes the velocity, which ends the inertia so it no
            // longer moves against the tween.
            SpringToEdge();
            UpdateScrollPosition();
            cameraController.UpdateCameraColor();
        }
    }

    public void HandleTouchPhaseBegan()
    {
        Debug.Log("[SC] Scrolling");
        scrollVelocity = 0;
        // Starts from where a spring-back tween left the content.
        scrollPosition = gameObject.transform.position;
    }

    public void HandleTouchPhaseMoved(Touch touch)
    {
        Debug.Log("[SC] Scrolling - Movement");
        float newYPosition = scrollPosition.y;

        // Single Finger Dragging
        float moveY = touch.deltaPosition.y / SPEED_ADJUSTMENT_COEFFICIENT;
        // moveY is the pixel delta divided by 50, so 100 pixels give 2 units; subtracting it means
        // an upward finger move lowers the object.
        newYPosition -= moveY;
        print("DRAG" + newYPosition);
        // Resistance
        if (scrollPosition.y > 0)
        {
            // Out of bounds, 80% of the move is added back so only a fifth of it applies, e.g. 2
            // units become 0.4. The test uses the position from before this move.
            newYPosition += SCROLL_RESISTANCE_COEFFICIENT * moveY;
        }
        else if (scrollPosition.y < contentOverflowY)
        {
            newYPosition += SCROLL_RESISTANCE_COEFFICIENT * moveY;
        }
        print("Resistance: " + SCROLL_RESISTANCE_COEFFICIENT * moveY);
        print("Adjusted Drag = " + newYPosition);
        scrollPosition.y = newYPosition;

        // Inertia
        float newVelocity = (touch.deltaPosition.y / SPEED_ADJUSTMENT_COEFFICIENT) / touch.deltaTime;
        // The velocity is in units per second, smoothed as 80% new and 20% previous, then capped
        // at 350 either way. Example: 2 units over 0.016 s is 125, and with a previous 50 this
        // gives 110.
        float lerpVelocity = 0.8f * newVelocity + 0.2f * scrollVelocity;
        lerpVelocity = Mathf.Clamp(lerpVelocity, -350, 350);
        scrollVelocity = lerpVelocity;
    }

    public void HandleTouchPhaseEnded()
    {
        Debug.Log("[SC] Scrolling Ended");
        // This marks the start of the inertia fade read by HandleNoTouches. If SpringToEdge then
        // finds the position out of bounds, it zeroes the velocity and no fling follows.
        timeTouchPhaseEnded = Time.time;
        SpringToEdge();
    }

    bool HandleMultipleTouches()
    {
        Debug.Log("[SC] HandleMultipleTouches");
        bool hasSwiped = false;
        Touch touch = Input.touches[0];
        switch (touch.phase)
        {
            case TouchPhase.Began:
                {
                    HandleTouchPhaseBegan();
                    hasSwiped = true;
                    break;
                }
            case TouchPhase.Moved:
                {
                    HandleTouchPhaseMoved(touch);
                    hasSwiped = Mathf.Abs(touch.deltaPosition.y) < 3 ? false : true;
                    break;
                }
            case TouchPhase.Ended:
                {
                    HandleTouchPhaseEnded();
                    hasSwiped = false;
                    break;
                }
        }
        UpdateScrollPosition();
        return hasSwiped;
    }

    public void UpdateScrollPosition()
    {
        gameObject.transform.position = scrollPosition;
    }

    void SpringToEdge()
    {
        TweenParams animationTween = new TweenParams().SetEase(Ease.OutCubic);
        float topScroll = 0;
        if (scrollPosition.y > topScroll)
        {
            scrollVelocity = 0;
            Vector3 destination = new Vector3(scrollPosition.x, topScroll, scrollPosition.z);
            // The 0.3 s OutCubic tween keeps x and z and moves only y to the bound.
            gameObject.transform.DOMove(destination, elasticSpringBackTime).SetAs(animationTween);
        }
        else if (scrollPosition.y < contentOverflowY)
        {
            scrollVelocity = 0;
            Vector3 destination = new Vector3(scrollPosition.x, contentOverflowY, scrollPosition.z);
            gameObject.transform.DOMove(destination, elasticSpringBackTime).SetAs(animationTween);
        }
    }

}
