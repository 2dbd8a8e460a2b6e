/*
 * Runs a six-step in-game tutorial as a coroutine state machine. The current step is stored in
 * persistentData.TutorialProgress, so a restart resumes at the saved step. FSM waits for
 * GameManager.manager.start, then loops: each pass waits its delay, shows the panel and starts the
 * coroutine named after the current state, and that coroutine sets the next state when it ends.
 * Each step places a highlight and an animated hand, then polls flags that other code sets through
 * the public Hit methods, UpgradedSpawner, IncrementTaps and SetCurrency. Setup must run first: it
 * clears those flags and jumps to End for players whose lifetime currency already exceeds 2^20.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Tutorial1 to Tutorial6 must match the coroutine method names exactly, because FSM starts
    /// them with StartCoroutine(state.ToString()). Paused has no case of its own, so it reaches
    /// default and stops the loop.
    /// </summary>
    public enum State
    {
        Tutorial1,
        Tutorial2,
        Tutorial3,
        Tutorial4,
        Tutorial5,
        Tutorial6,
        Paused,
        End
    }

    public GameObject tutorialPanel;
    public Image hand;
    public Image highlight;
    public List<GameObject> tutorialPrefabs;
    /// <summary>
    /// The current step, written back to persistentData.TutorialProgress each time a step finishes.
    /// </summary>
    public State state;

    static TutorialManager _tutorialManager;

    /// <summary>
    /// Lifetime currency pushed in through SetCurrency; Tutorial1 ends once it exceeds 10.
    /// </summary>
    double currencyLifetime;
    /// <summary>
    /// Reset to 0 at the start of steps 1, 3, 4 and 6, where a tap count is an alternative way to
    /// leave the step.
    /// </summary>
    int taps;
    bool animating;
    bool hitMenuButton;
    bool hitPowerupButton;
    bool hitPrestigeMenu;
    bool hitPrestigeButton;
    bool upgradedSpawner;
    /// <summary>
    /// True while a ShowHandAt sequence holds the hand image; a new sequence waits on it before
    /// taking over.
    /// </summary>
    bool handAnimating;

    public static TutorialManager Instance()
    {
        // Caches the first TutorialManager found in the scene, and logs an error and returns null
        // when there is none.
        if (!_tutorialManager)
        {
            _tutorialManager = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
            if (!_tutorialManager)
                Debug.LogError("There needs to be one active TutorialManager script on a GameObject in your scene.");
        }

        return _tutorialManager;
    }

    public void Setup()
    {
        state = GameManager.manager.player.persistentData.TutorialProgress;
        // Lifetime currency above 2^20 (1,048,576) marks the tutorial finished and saves End,
        // whatever step was stored.
        if (GameManager.manager.currency.GetCurrencyLifetime() > Math.Pow(2, 20))
        {
            state = State.End;
            GameManager.manager.player.persistentData.TutorialProgress = state;
        }

        handAnimating = false;
        animating = false;
        hitMenuButton = false;
        hitPowerupButton = false;
        hitPrestigeMenu = false;
        hitPrestigeButton = false;
        upgradedSpawner = false;

        // FSM starts only after the flags are cleared, so it cannot see values left from a
        // previous run.
        StartCoroutine(FSM());
    }

    public bool IsActive()
    {
        return state != State.End;
    }

    public void SetCurrency(double newCurrencyLifetime)
    {
        currencyLifetime = newCurrencyLifetime;
    }

    public void IncrementTaps()
    {
        taps += 1;
    }

    public void HitMenuButton()
    {
        hitMenuButton = true;
    }

    public void HitPowerupButton()
    {
        hitPowerupButton = true;
    }

    public void HitPrestigeMenu()
    {
        // The flag is set only during step 5, so opening the prestige menu earlier does not end
        // that step ahead of time.
        if (state == State.Tutorial5)
        {
            hitPrestigeMenu = true;
        }
    }

    public void HitPrestigeButton()
    {
        hitPrestigeButton = true;
    }

    public void UpgradedSpawner()
    {
        upgradedSpawner = true;
    }

    void TogglePanel(bool active)
    {
        tutorialPanel.SetActive(active);
    }

    void SetObjectsInactive()
    {
        highlight.gameObject.SetActive(false);
        hand.gameObject.SetActive(false);
    }

    IEnumerator FSM()
    {
        SetObjectsInactive();
      
        // Polls every 0.25 s until the game has started.
        while (!GameManager.manager.start)
        {
            yield return new WaitForSeconds(0.25f);
        }

        bool condition = true;
        // delay is the pause before each loop pass. Steps 4 to 6 change it, and the new value
        // stays for every later pass.
        float delay = 0.5f;
        float introDelay = 5.00f;

        while (condition)
        {
            yield return new WaitForSeconds(delay);
            // End is checked before the switch, so on the pass after the last step sets End, the
            // hand and highlight are hidden and the loop exits.
            if (state == State.End)
            {
                SetObjectsInactive();
                TogglePanel(false);
                break;
            }

            tutorialPanel.SetActive(true);

            switch (state)
            {
                case State.Tutorial1:
                    yield return new WaitForSeconds(introDelay);
                    // Yielding on the nested coroutine makes FSM wait until the step has finished
                    // and advanced state.
                    yield return StartCoroutine(state.ToString());
                    break;

                case State.Tutorial2:
                    yield return StartCoroutine(state.ToString());
                    break;

                case State.Tutorial3:
                    yield return StartCoroutine(state.ToString());
                    break;

                case State.Tutorial4:
                    // Step 4 starts only when current currency exceeds 512. Otherwise FSM checks
                    // again after delay, which becomes 10 s in both cases.
                    if (GameManager.manager.currency.GetDouble() > 512)
                    {
                        yield return StartCoroutine(state.ToString());
                    }
                    delay = 10.00f;
                    break;

                case State.Tutorial5:
                    // Step 5 waits for currency above 2^25 (33,554,432), checking every 10 s until
                    // then; after it runs, the next pass comes 2 s later.
                    if (GameManager.manager.currency.GetDouble() > Math.Pow(2, 25))
                    {
                        yield return StartCoroutine(state.ToString());
                        delay = 2.00f; 
                    }
                    else
                    {
                        delay = 10.00f;
                    }

                    break;

                case State.Tutorial6:
                    yield return StartCoroutine(state.ToString());
                    delay = 1.00f;
                    break;
            
                case State.End:
                    condition = false;
                    break;

                default:
                    condition = false;
                    break;
            }
        }
    }

    /// <summary>
    /// With active false this only hides the highlight. With true it shows the highlight and tweens
    /// its scale and position over 2 s. animating is set and cleared in the same call, because the
    /// tweens run on without being awaited.
    /// </summary>
    void HandlePanelHighlight(Vector3 highlightPosition, Vector3 highlightScale, bool active)
    { 
        if (active)
        {
            animating = true;
            float animationDuration = 2.00f;
            highlight.gameObject.SetActive(true);
            highlight.rectTransform.DOScale(highlightScale, animationDuration); 
            highlight.rectTransform.DOMove(highlightPosition, animationDuration);
            animating = false;
        }
        else
        {
            highlight.gameObject.SetActive(false);
        }
    }

    void HandlePanelFade()
    {
        animating = true;
        tutorialPanel.SetActive(false);
        animating = false;
    }

    /// <summary>
    /// Fades the hand in over 0.25 s while it moves and rotates to the target over 2 s.
    /// </summary>
    void MoveHandAndRotate(Vector3 pos, Vector3 rotation)
    {
        float animationDuration = 2.00f;
        hand.GetComponent<Image>().DOFade(1.00f, 0.25f);
        hand.rectTransform.DOMove(pos, animationDuration);
        hand.rectTransform.DORotate(rotation, animationDuration);
    }

    void SetHandActive(bool active)
    {
        handAnimating = active;
        hand.gameObject.SetActive(active);
    }

    IEnumerator ShowHandAt(Vector3 pos, Vector3 rotation)
    {
        int count = 10;
        // Checks up to 10 times, 0.5 s apart (5 s in all), for an earlier hand sequence to finish,
        // then takes the hand either way.
        for (int i = count; i > 0; i -= 1)
        {
            if (handAnimating)
            {
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                break;
            }
        }
        SetHandActive(true);

        float tapDuration = 1.00f;
        float delay = 0.20f;
        float punchDuration = 0.25f;
        float fadeDuration = 0.25f;
        Vector3 tapSize = new Vector3(0.25f, 0.25f, 0.25f);

        // The timing adds up to 0.5 s pause, 1 s of the 2 s move, four taps of 1.2 s each and a
        // 0.25 s fade: about 6.55 s from taking the hand to releasing it.
        yield return new WaitForSeconds(0.5f);
        MoveHandAndRotate(pos, rotation);
        yield return new WaitForSeconds(1.00f);

        for (int i = 4; i > 0; i -= 1)
        {
            // Each tap punches the scale by 0.25 over 1 s with vibrato 0 and elasticity 0.25.
            hand.rectTransform.DOPunchScale(tapSize, tapDuration, 0, punchDuration);
            yield return new WaitForSeconds(tapDuration + delay);
        }
        hand.GetComponent<Image>().DOFade(0.00f, fadeDuration);
        yield return new WaitForSeconds(fadeDuration);
        SetHandActive(false);
    }

    IEnumerator Tutorial1()
    {
        float pollInterval = 4.00f;
        Vector3 highlightPosition = new Vector3(-6f, 12f, 0f);
        Vector3 highlightScale = new Vector3(3f,3f, 1.00f);
        // Passing false hides the highlight, so the position and scale set here are not applied.
        HandlePanelHighlight(highlightPosition, highlightScale, false);

        yield return new WaitForSeconds(2.00f);

        Vector3 handPos = new Vector3(-3f, 8f, 0f);
        Vector3 rotation = new Vector3(0, 0, 30f);
        // The hand coroutine runs alongside this step and is not awaited.
        StartCoroutine(ShowHandAt(handPos, rotation));

        Debug.Log("[Tutorial Manager] Entering Tutorial1");
        taps = 0;
        bool condition = true;
        while (condition)
        {
            yield return new WaitForSeconds(pollInterval);

            // Checked every 4 s: the step ends once lifetime currency passes 10 or more than 8
            // taps are counted, then waits 3 s before advancing.
            if (currencyLifetime > 10 || taps > 8)
            {
                condition = false;
            }
        }
        Debug.Log("[Tutorial Manager] Exiting Tutorial1");
        yield return new WaitForSeconds(3);
        state = State.Tutorial2;
        GameManager.manager.player.persistentData.TutorialProgress = state;
    }

    IEnumerator Tutorial2()
    {
        float pollInterval = 0.25f;
        // World position of the menu button's RectTransform; the hand is placed 2 units left of it
        // and 2 up.
        Vector3 targetPosition = GameManager.manager.uiManager.menuButton.GetComponent<RectTransform>().position;
        Vector3 highlightPosition = targetPosition;
        Vector3 highlightScale = new Vector3(3, 3, 1);
        HandlePanelHighlight(highlightPosition, highlightScale, true);

        Vector3 targetHandPosition = new Vector3(targetPosition.x - 2, targetPosition.y + 2, targetPosition.z);
        Debug.Log("Target position: " + targetPosition);
        Debug.Log("Target Hand position: " + targetHandPosition);
        Vector3 handPos = targetHandPosition;
        Vector3 rotation = new Vector3(0, 0, -150f);
        StartCoroutine(ShowHandAt(handPos, rotation));

        Debug.Log("[Tutorial Manager] Entering Tutorial2");

        // Only a press of the menu button ends this step; no tap count applies.
        while (!hitMenuButton)
        {
            yield return new WaitForSeconds(pollInterval);
        }
        Debug.Log("[Tutorial Manager] Exiting Tutorial2");
        yield return new WaitForSeconds(0.5f);
        state = State.Tutorial3;
        GameManager.manager.player.persistentData.TutorialProgress = state;
    }

    IEnumerator Tutorial3()
    {
        float pollInterval = 0.25f;
        Vector3 highlightPosition = new Vector3(2.50f, 7.00f, 0.00f);
        Vector3 highlightScale = new Vector3(1.50f, 1.50f, 1.00f);
        HandlePanelHighlight(highlightPosition, highlightScale, false);  

        Vector3 handPos = new Vector3(4f, 4f, 0f);
        Vector3 rotation = new Vector3(0, 0, 0f);
        StartCoroutine(ShowHandAt(handPos, rotation));

        Debug.Log("[Tutorial Manager] Entering Tutorial3");

        taps = 0;
        // Either a spawner upgrade or 4 taps ends the step, followed by a 5 s pause before step 4.
        while (!upgradedSpawner && taps < 4)
        {
            yield return new WaitForSeconds(pollInterval);
        }
        Debug.Log("[Tutorial Manager] Exiting Tutorial3");
        yield return new WaitForSeconds(5.00f);
        state = State.Tutorial4;
        GameManager.manager.player.persistentData.TutorialProgress = state;
    }

    IEnumerator Tutorial4()
    {
        float pollInterval = 0.5f;
        Vector3 targetPosition = GameManager.manager.uiManager.powerupButton.GetComponent<RectTransform>().position;
        Vector3 highlightPosition = targetPosition;
        Vector3 highlightScale = new Vector3(2, 2, 1);
        HandlePanelHighlight(highlightPosition, highlightScale, true);

        Vector3 targetHandPosition = new Vector3(targetPosition.x - 2, targetPosition.y - 2, 0f);
        Vector3 handPos = targetHandPosition;
        Vector3 rotation = new Vector3(0, 0, -30f);
        StartCoroutine(ShowHandAt(handPos, rotation));

        Debug.Log("[Tutorial Manager] Entering Tutorial3");

        taps = 0;
        // Ends on a powerup button press or after 4 taps, polling every 0.5 s.
        while (!hitPowerupButton && taps < 4)
        {
            yield return new WaitForSeconds(pollInterval);
        }
        Debug.Log("[Tutorial Manager] Exiting Tutorial3");
        yield return new WaitForSeconds(0.5f);
        state = State.Tutorial5;
        GameManager.manager.player.persistentData.TutorialProgress = state;
    }

    IEnumerator Tutorial5()
    {
        float pollInterval = 0.25f;
        Vector3 targetPosition = GameManager.manager.uiManager.prestigeMenuButton.GetComponent<RectTransform>().position;
        Vector3 highlightPosition = targetPosition;
        Vector3 highlightScale = new Vector3(2, 2, 1);
        HandlePanelHighlight(highlightPosition, highlightScale, true); 

        Vector3 targetHandPosition = new Vector3(targetPosition.x + 2, targetPosition.y + 2, 0f);
        Vector3 handPos = targetHandPosition;
        Vector3 rotation = new Vector3(0, 0, 150f);
        StartCoroutine(ShowHandAt(handPos, rotation));

        Debug.Log("[Tutorial Manager] Entering Tutorial5");
        // Waits only on hitPrestigeMenu, which HitPrestigeMenu sets only while state is Tutorial5.
        while (!hitPrestigeMenu)
        {
            yield return new WaitForSeconds(pollInterval);
        }
        Debug.Log("[Tutorial Manager] Exiting Tutorial5");
        yield return new WaitForSeconds(0.5f);
        state = State.Tutorial6;
        GameManager.manager.player.persistentData.TutorialProgress = state;
    }

    IEnumerator Tutorial6()
    {
        float pollInterval = 0.25f;
        Vector3 targetPosition = GameManager.manager.uiManager.prestigeButton.GetComponent<RectTransform>().position;
        Vector3 highlightPosition = targetPosition;
        Vector3 highlightScale = new Vector3(2, 2, 1);

        Vector3 targetHandPosition = new Vector3(targetPosition.x + 3, targetPosition.y - 2, 0f);
        Vector3 handPos = targetHandPosition;
        Vector3 rotation = new Vector3(0, 0, 30f);
        StartCoroutine(ShowHandAt(handPos, rotation));

        Debug.Log("[Tutorial Manager] Entering Tutorial6");
        taps = 0;
        // Ends on a prestige button press or after 10 taps, then saves End; the next FSM pass
        // hides everything and stops.
        while (!hitPrestigeButton && taps < 10)
        {
            yield return new WaitForSeconds(pollInterval);
        }
        Debug.Log("[Tutorial Manager] Exiting Tutorial6");
        yield return new WaitForSeconds(0.5f);
        state = State.End;
        GameManager.manager.player.persistentData.TutorialProgress = state;
    }
}
