/*
 * Detects one swipe per drag from mouse button 0 or the first touch. A press records the start
 * point, and once the drag is more than 50 screen pixels from it, one direction flag is set for
 * that frame and the drag is dropped until the next press. The flags are cleared at the start of
 * every Update, while SwipeMagnitude keeps its last value until SwipeMagnitudeReset is called.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
    private bool tap, swipeLeft, swipeRight, swipeUp, swipeDown;
    private bool isDragging = false;
    private Vector2 startTouch, swipeDelta;
    private float swipeMagnitude;

    private static SwipeManager swipeManager;
    public static SwipeManager Instance()
    {
        // The lookup result is cached in a static field. With no SwipeManager in the scene, it
        // logs an error, returns null and searches again on the next call.
        if (!swipeManager)
        {
            swipeManager = FindObjectOfType(typeof(SwipeManager)) as SwipeManager;
            if (!swipeManager)
            {
                Debug.LogError("There needs to be one active SwipeManager script on a GameObject in your scene.");
            }
        }

        return swipeManager;
    }

    public float SwipeMagnitude { get { return swipeMagnitude; } }
    public Vector2 SwipeDelta { get { return swipeDelta; } }
    public bool SwipeLeft { get { return swipeLeft; } }
    public bool SwipeRight { get { return swipeRight; } }
    public bool SwipeUp { get { return swipeUp; } }
    public bool SwipeDown { get { return swipeDown; } }

    void Update()
    {
        tap = swipeLeft = swipeRight = swipeUp = swipeDown = false;

        #region Standalone Inputs
        if (Input.GetMouseButtonDown(0))
        {
            tap = true;
            isDragging = true;
            startTouch = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
            Reset();
        }
        #endregion

        #region Mobile Inputs
        if (Input.touches.Length > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                isDragging = true;
                tap = true;
                startTouch = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                isDragging = false;
                Reset();
            }
        }
        #endregion

        // Calculate the distance
        swipeDelta = Vector2.zero;
        if (isDragging)
        {
            // A touch takes precedence, and the mouse counts only while its button is held.
            if (Input.touches.Length > 0)
                swipeDelta = Input.touches[0].position - startTouch;
            else if (Input.GetMouseButton(0))
                swipeDelta = (Vector2)Input.mousePosition - startTouch;
        }

        // Did we cross the deadzone?
        if (swipeDelta.magnitude > 50)
        {
            // Which direction?
            swipeMagnitude = swipeDelta.magnitude;
            float x = swipeDelta.x;
            float y = swipeDelta.y;
            // The larger axis wins, and ties count as vertical. Example: a delta of (80, -30) has
            // a magnitude of about 85, above 50, and since |80| > |30| with x positive, swipeRight
            // is set.
            if (Mathf.Abs(x) > Mathf.Abs(y))
            {
                // Left or Right
                if (x < 0)
                    swipeLeft = true;
                else
                    swipeRight = true;
            }
            else
            {
                // Up or Down
                if (y < 0)
                    swipeDown = true;
                else
                    swipeUp = true;
            }

            // Clearing the start point and the dragging flag means that holding on after a swipe
            // reports nothing more.
            Reset();
        }
    }

    public void SwipeMagnitudeReset()
    {
        swipeMagnitude = 0;
    }

    private void Reset()
    {
        startTouch = swipeDelta = Vector2.zero;
        isDragging = false;
    }

}
