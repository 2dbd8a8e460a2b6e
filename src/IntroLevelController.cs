/*
 * Drives one level's arena: it recolours the background, triangle and obstacle sprites, sets the
 * level counter's text and font, and keeps a multiplier that Start resets to 1. Start also builds
 * two empty edge objects under this object. UnlockLevel passes levelNumber to the upgrade
 * manager's level upgrades.
 */
using UnityEngine;

public class IntroLevelController : MonoBehaviour
{
    public GameObject background;
    public GameObject triangles;
    public UnityEngine.UI.Text levelCounter;
    public GameObject obstacles;
    private GameObject edges;
    public int levelNumber;
    private float ballValueMult;

    // HUD Behavior
    public void SetLevelText(string text)
    {
        Debug.Log("[LC] SetLevelText: " + gameObject.name + text);
        levelCounter.text = text;
    }

    public void SetLevelFont(Font font)
    {
        levelCounter.font = font;
    }

    // Arena behavior
    public void SetBackgroundColor(Color color)
    {
        background.GetComponent<SpriteRenderer>().color = color;
        // Iterating a Transform visits only its direct children. Each one must carry a
        // SpriteRenderer, or GetComponent returns null and the assignment throws.
        foreach (Transform child in triangles.transform)
        {
            child.GetComponent<SpriteRenderer>().color = color;
        }
    }

    public void SetObstaclesColor(Color color)
    {
        // GetComponentsInChildren also returns a renderer on obstacles itself and on deeper
        // descendants, but skips inactive ones.
        SpriteRenderer[] obstaclesArray = obstacles.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer obstacle in obstaclesArray)
        {
            obstacle.color = color;
        }
    }

    public void UnlockLevel()
    {
        Debug.Log("[LC] UnlockLevel: " + levelNumber);
        UpgradeManager.Instance().levelUpgrades.Upgrade(levelNumber);
    }

    public void UpdateBallValue(float newBallValueMult)
    {
        ballValueMult = newBallValueMult;
    }

    public float GetBallValue()
    {
        return ballValueMult;
    }

    // Use this for initialization
    void Start()
    {
        SetupEdges();
        // Start runs after the scene loads, so a multiplier passed to UpdateBallValue before Start
        // is replaced by 1.
        ballValueMult = 1.0f;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
        }
    }

    void SetupEdges()
    {
        edges = new GameObject();
        edges.transform.parent = transform;
        edges.name = "Edges";
        // Left Edge
        GameObject leftEdge = new GameObject();
        leftEdge.transform.parent = edges.transform;
        leftEdge.name = "Left Edge";
        float w = 12.0f;
        // Position is set in world space after parenting, so the edges sit at x = -12 and +12
        // whatever this object's x is, at its current y. The 80 on y is a local scale, applied
        // relative to the parents.
        leftEdge.transform.position = new Vector3(-w, transform.position.y, 0);
        leftEdge.transform.localScale = new Vector3(1, 80, 1);
        // Right Edge
        GameObject rightEdge = new GameObject();
        rightEdge.transform.parent = edges.transform;
        rightEdge.name = "Right Edge";
        rightEdge.transform.position = new Vector3(w, transform.position.y, 0);
        rightEdge.transform.localScale = new Vector3(1, 80, 1);
    }
}
