/*
 * Tracks one pooled ball's worth, life state and look, and turns its trigger contacts into rewards
 * and deaths. Passing an end-of-level trigger awards worth times that level's multiplier and may
 * kill the ball; overflow, intro text and taps kill it too. Every death goes through TryToKill and
 * plays AnimateDeath. After a delay the object goes back to BallManager's inactive pool, where
 * SetWorth later revives it. Money balls also show an animated star and report their reward to the
 * money-ball panel instead of paying it directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BallController : MonoBehaviour
{
    private double worth;
    /// <summary>
    /// True from SetWorth until the first TryToKill; every death path checks it, so a ball is
    /// killed and rewarded at most once per spawn.
    /// </summary>
    private bool alive;
    private Splatter splatter;
    private int _spawnerNumber;
    private Color _splatterColor;
    private bool _isMoneyBall;
    private SpriteRenderer _moneyBallStar;

    // Used for when ball hits multiple endOfLevels
    private int _furthestLevel;

    public bool IsMoneyBall
    {
        get { return _isMoneyBall; }
        // Only true starts the star animation; setting false just stores the flag.
        set
        {
            _isMoneyBall = value;
            if (value)
            {
                AnimateMoneyBall();
            }
        }
    }

    public int SpawnerNumber
    {
        get { return _spawnerNumber; }
        set { _spawnerNumber = value; }
    }
    public Color SplatterColor
    {
        get { return _splatterColor; }
        set
        {
            // Every assignment looks up the MoneyBallStar child and recolors it, so each ball
            // needs that child even when it is not a money ball.
            _splatterColor = value;
            SetMoneyBallColor();
        }
    }
    public Splatter Splatter
    {
        get { return splatter; }
        set { splatter = value; }
    }

    public void SetWorth(double newWorth)
    {
        worth = newWorth;
        // Pooled balls come back with alive false, so this call is what makes a reused ball
        // killable and rewardable again.
        alive = true;
    }

    public double GetWorth()
    {
        return worth;
    }

    public void SetColor(Color color)
    {
        gameObject.GetComponent<SpriteRenderer>().color = color;
    }
    public void SetSprite(Sprite sprite)
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
    }
    public bool IsAlive()
    {
        return alive;
    }


    public void DestroyByUser()
    {
        if(TryToKill())
        {
            float destroyDelayTime = 0.5f;
            float levelMult = 0.5f;
            if(_isMoneyBall)
            {
                StartCoroutine(AnimateDeath());
                // A money ball's reward goes to the panel rather than to the currency: worth 40
                // shows 20 there, and the award coroutine gets a multiplier of 0, so AwardCurrency
                // adds nothing.
                MoneyBallPanelManager.Instance().ShowMenuPanel(true);
                MoneyBallPanelManager.Instance().UpdateReward(worth * levelMult);
                StartCoroutine(DelayedDestroyAndAward(destroyDelayTime, 0));
            }
            else
            {
                StartCoroutine(AnimateDeath());
                // Half the worth is awarded at once; the ball is pooled after 0.5 s, which is
                // longer than the 0.3 s visible death animation.
                StartCoroutine(DelayedDestroyAndAward(destroyDelayTime, levelMult));

            }

        }
    }

    bool TryToKill()
    {
        if(alive)
        {
            alive = false;
            return true;
        }

        return false;
    }

    void SpawnSplatter()
    {
        if (GameManager.manager.uiManager.isVisible(transform.position))
        {
            BallManager.Instance().SpawnSplatter(transform.position, splatter, _splatterColor);
        }
            
    }

    private IEnumerator AnimateDeath()
    {
        if(_isMoneyBall)
        {
            _moneyBallStar.gameObject.SetActive(false);
        }

        // A static body with no collider stops further triggers and movement while the ball is
        // dying.
        gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;

        if (GameManager.manager.uiManager.isVisible(gameObject.transform.position))
        {
            float currentTime = 0.0f;
            float timeToAnimate = 0.05f;
            bool animating = true;

            float start = 1.5f;
            float end = 1.75f;

            // Grows the scale from 1.5 toward 1.75 over 0.05 s, one step per frame, then pins it
            // at 1.75 and leaves the loop.
            while (animating)
            {
                if (currentTime <= timeToAnimate)
                {
                    currentTime += Time.deltaTime;
                    float lerp = Mathf.Lerp(start, end, currentTime / timeToAnimate);
                    transform.localScale = new Vector3(lerp, lerp, lerp);
                }
                else
                {
                    float lerp = end;
                    transform.localScale = new Vector3(lerp, lerp, lerp);
                    currentTime = 0.0f;
                    animating = false;
                }

                yield return new WaitForEndOfFrame();
            }

            SpawnSplatter();
            var deathAnimation = GetComponent<SpriteRenderer>().DOFade(0, 0.25F);
            yield return deathAnimation.WaitForCompletion();
            // Scale goes back to 1.5 for the pooled object, while alpha stays at 0 until
            // SpawnBall's SetColor gives the ball its color again.
            transform.localScale = new Vector3(start, start, start);
        }
        else
        {
            // Off screen there is no pop, splatter or fade; the sprite is made transparent at
            // once.
            GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
        }
    }

    void HandleKill()
    {
        if (TryToKill())
        {
            float destroyDelayTime = 1;
            StartCoroutine(DelayedDestroy(destroyDelayTime));
        }
    }

    void ChanceBallKill(LevelController levelController)
    {
        // With a modifier of 1, a roll above 92 out of 0 to 100 kills, roughly 8 percent of the
        // time; a larger modifier raises the chance, and reaching the MaxActiveLevel level kills
        // every time.
        float chanceToDie = 92f;
        float rangeOverHundred = Random.Range(0f, 100f);
        if ((rangeOverHundred * PowerupManager.Instance().GetChanceDestroyModifier() > chanceToDie 
            || levelController.levelNumber == LevelManager.Instance().MaxActiveLevel))
        {
            HandleKill();
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("IntroText") && TryToKill())
        {
            float destroyDelayTime = 1;
            StartCoroutine(DelayedDestroy(destroyDelayTime));
        }

        if (collision.CompareTag("EndOfLevel"))
        {
            LevelController levelController = collision.gameObject.GetComponentInParent<LevelController>();
            float levelMult = levelController.GetBallValue();

            // Pays each level only once: hitting level 3 with _furthestLevel at 0 awards and sets
            // it to 4, so another level-3 trigger fails this check.
            if (_furthestLevel <= levelController.levelNumber)
            {
                _furthestLevel = levelController.levelNumber + 1;
                AwardCurrency(levelMult);
                ChanceBallKill(levelController);
            }
        }

        if (collision.CompareTag("Overflow"))
        {
            print("OVERFLOW KILL");
            HandleKill();
        }
        else if (collision.CompareTag("Tap"))
        {
            DestroyByUser();
        }
    }

    private void AwardCurrency(float levelMult)
    {
        Vector3 position = transform.position;
        double valueToAdd = worth * levelMult;
        // A product of zero or less, as with the 0 multiplier of a money-ball tap, adds nothing.
        if (valueToAdd > 0.0d)
        {
            GameManager.manager.AddCurrency(valueToAdd, position);
        }
    }

    void SetInactive(GameObject ball)
    {
        gameObject.SetActive(false);
        BallManager.Instance().AddToInactiveBalls(gameObject);
        // Cleared so a reused ball earns from every level again.
        _furthestLevel = 0;
    }
    IEnumerator DelayedDestroy(float time)
    {
        StartCoroutine(AnimateDeath());
        yield return new WaitForSeconds(time);
        SetInactive(gameObject);
    }

    IEnumerator DelayedDestroyAndAward(float time, float levelMult)
    {
        AwardCurrency(levelMult);
        yield return new WaitForSeconds(time);
        SetInactive(gameObject);
    }

    void AnimateMoneyBall()
    {
        SetMoneyBallColor();
        _moneyBallStar.gameObject.SetActive(true);
        // The loop count of -1 repeats the punch forever, so the punch of an earlier use is killed
        // first.
        _moneyBallStar.gameObject.transform.DOKill();
        _moneyBallStar.gameObject.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 1, 5, 0.5F).SetLoops(-1).SetEase(Ease.OutQuad);
    }

    void SetMoneyBallColor()
    {
        _moneyBallStar = transform.Find("MoneyBallStar").GetComponent<SpriteRenderer>();
        Color colorToChangeTo = _splatterColor;
        // Moves each channel 75 percent of the way to white, so red 0.2 becomes 0.2 + 0.8 × 0.75 =
        // 0.8. Alpha is not copied, so the star is opaque.
        float deltaR = 1 - colorToChangeTo.r;
        float deltaG = 1 - colorToChangeTo.g;
        float deltaB = 1 - colorToChangeTo.b;
        float brigtenPercentage = 0.75f;
        colorToChangeTo.r = deltaR * brigtenPercentage + colorToChangeTo.r;
        colorToChangeTo.g = deltaG * brigtenPercentage + colorToChangeTo.g;
        colorToChangeTo.b = deltaB * brigtenPercentage + colorToChangeTo.b;
        _moneyBallStar.color = new Color(colorToChangeTo.r, colorToChangeTo.g, colorToChangeTo.b);
    }
}
