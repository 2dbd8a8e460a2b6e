/*
 * Routes the first touch to scrolling or tapping during gameplay. Setup must run first: it fetches
 * the managers and hands the camera controller to the scroll controller, and LateUpdate does
 * nothing until it has. A touch stays a tap until it moves more than 2 world units from where it
 * began. From then on its moves drive the scroll controller and its release starts inertia or a
 * spring-back, while a release that never got that far goes to the tap manager.
 */
using UnityEngine;

public class UserInput : MonoBehaviour
{
    // Managers
    private GameManager gameManager;
    private MenusManager menusManager;
    private TapManager tapManager;
    private ScrollController scrollController;

    // Flags
    private bool loaded = false;
    private bool isSignificantTouch = false;

    // Input
    private Vector3 firstInput;

    public void Setup()
    {
        // Managers
        gameManager = GameManager.manager;
        menusManager = UIManager.Instance().menus;
        tapManager = gameManager.tm;
        scrollController = gameManager.cameraController.scroll;
        scrollController.SetCameraController(gameManager.cameraController);

        // Flags
        loaded = true;
        ResetSignificantTouch();
    }

    bool SignificantTouch(Vector3 currPosition)
    {
        if (isSignificantTouch == false)
        {
            float distanceUntilSignificant = 2;
            Vector2 currPoint = Camera.main.ScreenToWorldPoint(currPosition);
            // Both points are reduced to Vector2, so z is ignored. Example: a start at (0, 0) and
            // a touch at (1.5, 1.5) are about 2.12 apart, which is over 2, so the touch becomes
            // significant and stays so until reset.
            if (Vector3.Distance(firstInput, currPoint) > distanceUntilSignificant)
            {
                isSignificantTouch = true;
            }
        }
        return isSignificantTouch;
    }

    void ResetSignificantTouch()
    {
        isSignificantTouch = false;
    }

    #region Handle Touch

    void UpdateFirstTouch(Vector3 position)
    {
        Vector2 firstTouchPoint = Camera.main.ScreenToWorldPoint(position);
        firstInput = firstTouchPoint;
    }

    void HandleTouchPhaseBegan(Touch touch)
    {
        Debug.Log("[UserInput] HandleTouchPhaseBegan");
        // A touch canceled or released while input was blocked never cleared the flag.
        ResetSignificantTouch();
        scrollController.HandleTouchPhaseBegan();
        UpdateFirstTouch(touch.position);
    }

    void HandleTouchPhaseMoved(Touch touch)
    {
        Debug.Log("[UserInput] HandleTouchPhaseMoved");
        if (SignificantTouch(touch.position))
        {
            scrollController.HandleTouchPhaseMoved(touch);
        }
    }

    void HandleTouchPhaseEnded(Touch touch)
    {
        Debug.Log("[UserInput] HandleTouchPhaseEnded");
        if (SignificantTouch(touch.position))
        {
            scrollController.HandleTouchPhaseEnded();
        }
        else
        {
            tapManager.HandleMouseInput();
        }
        // Also cleared on release, as each new touch starts out as a tap.
        ResetSignificantTouch();
    }

    void HandleMultipleTouches()
    {
        Debug.Log("[SC] HandleMultipleTouches");
        Touch touch = Input.touches[0];
        // Only the first touch is read, and the Stationary and Canceled phases call no handler.
        switch (touch.phase)
        {
            // Record initial touch position.
            case TouchPhase.Began:
                {
                    HandleTouchPhaseBegan(touch);
                    break;
                }
            case TouchPhase.Moved:
                {
                    HandleTouchPhaseMoved(touch);
                    break;
                }
            case TouchPhase.Ended:
                {
                    HandleTouchPhaseEnded(touch);
                    break;
                }
        }
        // Writes the buffered scroll position to the transform on every frame that has a touch.
        scrollController.UpdateScrollPosition();
    }

    void HandleNoTouches()
    {
        scrollController.HandleNoTouches();
    }

    void HandleTouches()
    {
        // This runs before the handlers so the bounds are set and the buffered position includes
        // any tween motion.
        scrollController.UpdateScrollController();
        if (Input.touchCount < 1)
        {
            HandleNoTouches();
        }
        else
        {
            HandleMultipleTouches();
        }
    }

    #endregion

    void LateUpdate()
    {
        // loaded is tested first, so the manager fields that stay null before Setup are never
        // read.
        bool isGameplay = loaded == true
            && menusManager.IsMenuActive() == false // No Menu is Active
            && gameManager.start == true  // Gameplay Started
            && gameManager.introManager.isAnimating == false;
        if (isGameplay)
        {
            HandleTouches();
        }
    }
}
