/*
 * Sets up one level's scene objects when it starts. Once Setup is called, it also keeps checking
 * whether that level's unlock button should be clickable. Start connects obstacle and spawner
 * controllers back to this controller, adds a trigger to one cloud, builds side-wall colliders and
 * finds the canvas button. The Active flag ties these together: while it is false the unlock
 * canvas stays visible and CheckUpgrade keeps re-checking the button, and setting it true hides
 * the canvas and ends that loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {
    public GameObject background;
    public List<GameObject> clouds;
    GameObject edges;
    public GameObject triangles;
    public Text levelCounter;
    public GameObject obstacles;
    public Canvas activeCanvas;
    public int levelNumber;

    private Button btn;

    private float ballValueMult;

    private bool active;
    public bool Active
    {
        get { return this.active; }
        // Setting true hides the unlock canvas and false shows it, so the canvas is only visible
        // while the level is locked; CheckUpgrade reads the same flag to stop polling.
        set {
            this.active = value;
            Debug.Log("[LC] Setting Level " + levelNumber + " active");
            activeCanvas.gameObject.SetActive(!active);
        }
    }
    public bool setup;

    public void SetLevelText(string text)
    {
        Debug.Log("[LC] SetLevelText: " + text);
        levelCounter.text = text;
    }

    public void SetLevelFont(Font font)
    {
        levelCounter.font = font;
    }

    public void SetBackgroundColor(Color color)
    {
        background.GetComponent<SpriteRenderer>().color = color;

        foreach (Transform child in triangles.transform)
        {
            child.GetComponent<SpriteRenderer>().color = color;
        }
    }

    public void SetObstaclesColor(Color color)
    {
        SpriteRenderer[] sprites = obstacles.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sprite in sprites)
        {
            sprite.color = color;
        }
    }

    public void UnlockLevel()
    {
        UpgradeManager.Instance().levelUpgrades.Upgrade(levelNumber);
    }

    public void UpdateBallValue(float newBallValueMult)
    {
        this.ballValueMult = newBallValueMult;
    }

    public float GetBallValue()
    {
        return ballValueMult;
    }

    public void Setup()
    {
        SetLevelText(string.Empty);
        // Polling relies on btn, which is assigned only in SetupButton during Start.
        StartCoroutine(CheckUpgrade());
        setup = true;
    }

    void Start()
    {
        SetupClouds();
        SetupCloudBoxCollider();
        SetupObstacles();
        SetupSpawners();
        SetupCanvas();
        SetupEdges();
        SetupButton();
    }

    void SetupClouds()
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
        }
    }

    void SetupCloudBoxCollider()
    {
        // Requires clouds to hold at least four entries; the fourth gets a 100 by 2 trigger box
        // plus a CloudTrigger to react to it.
        var boxCollider = clouds[3].gameObject.AddComponent<BoxCollider2D>();
        boxCollider.size = new Vector2(100, 2);
        boxCollider.isTrigger = true;
        clouds[3].gameObject.AddComponent<CloudTrigger>();
    }

    void SetupObstacles()
    {
        ObstacleController[] obstacleControllers = obstacles.GetComponentsInChildren<ObstacleController>();
        foreach (ObstacleController obstacleController in obstacleControllers)
        {
            obstacleController.LC = this;
        }
    }

    void SetupSpawners()
    {
        // Find returns null when there is no direct child named BallSpawners, and reading
        // gameObject then throws.
        GameObject spawners = transform.Find("BallSpawners").gameObject;
        ObstacleController[] spawnerControllers = spawners.GetComponentsInChildren<ObstacleController>();

        foreach(ObstacleController spawner in spawnerControllers)
        {
            spawner.LC = this;
        }
    }

    void SetupCanvas()
    {
        RectTransform rt = activeCanvas.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(30f, 80f);
    }

    void SetupEdges()
    {
        // Two walls are placed at world x = -12 and x = 12 at the level's height, whatever the
        // level's own x; the default 1 by 1 box collider is stretched to 80 units tall by the
        // scale.
        edges = new GameObject();
        edges.transform.parent = transform;
        edges.name = "Edges";

        GameObject leftEdge = new GameObject();
        leftEdge.transform.parent = edges.transform;
        leftEdge.name = "Left Edge";
        BoxCollider2D boxCollider = leftEdge.AddComponent<BoxCollider2D>();
        float x = 12f;

        leftEdge.transform.position = new Vector3(-x, transform.position.y, 0);
        leftEdge.transform.localScale = new Vector3(1, 80, 1);

        GameObject rightEdge = new GameObject();
        rightEdge.transform.parent = edges.transform;
        rightEdge.name = "Right Edge";
        boxCollider = rightEdge.AddComponent<BoxCollider2D>();

        rightEdge.transform.position = new Vector3(x, transform.position.y, 0);
        rightEdge.transform.localScale = new Vector3(1, 80, 1);
    }

    void SetupButton()
    {
        // Expects the canvas to have a direct child named Panel containing a Button; UpdateButton
        // enables and disables this stored button.
        btn = activeCanvas.transform.Find("Panel").gameObject.GetComponentInChildren<Button>();
        btn.gameObject.AddComponent<ButtonController>();
    }

    IEnumerator CheckUpgrade()
    {
        // Checks every 5 seconds until Active is true, so the first button update happens only
        // after the first 5-second wait.
        while (!Active)
        {
            yield return new WaitForSeconds(5);
            UpdateButton();
        }
        yield return null;
    }

    void UpdateButton()
    {
        Upgrade upgrade = UpgradeManager.Instance().levelUpgrades.Get(levelNumber);
        double cost = upgrade.upgradableObject.GetUpgradeCost();
        btn.interactable = GameManager.manager.currency.Enough(cost);

        // Even with enough currency, only levels up to one past the highest active level can be
        // bought: with MaxActiveLevel 2, level 3 stays clickable and level 4 is disabled.
        if (levelNumber > LevelManager.Instance().MaxActiveLevel + 1)
        {
            btn.interactable = false;
        }
    }
}
