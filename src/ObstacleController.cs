/*
 * Moves a level obstacle each frame according to its ObstacleType, but only while the assigned
 * LevelController reports Active, so LC must be set before Update runs. Start works out the
 * sprite's horizontal screen limits and adds a kinematic Rigidbody2D for shoot obstacles. For
 * launchers, Start also begins a looping DOTween sequence that runs by itself rather than from
 * Update. Popcorn obstacles act only through collisions, and stationary ones do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class ObstacleController : MonoBehaviour
{
    public enum ObstacleType { stationary, sideToSide, slam, rotate, orbit, shoot, popcorn, launcher };

    public ObstacleType type;

    /// <summary>
    /// World x limits for the obstacle's centre: the screen edges pulled in by half the sprite
    /// width, so the whole sprite stays visible.
    /// </summary>
    private float rightEdge;
    private float leftEdge;

    public enum Direction { up, down, left, right };
    public Direction direction = Direction.right;
    public Direction slamDirection = Direction.left;

    public float speed = 5f;
    public Vector3 centerOrbit;

    private Rigidbody2D rb;
    public Vector3 velocity;
    public bool triggered;
    public float launcherSpeed = 5f;
    public float launcherDistance = 3f;
    public float launcherDelay = 5f;
    public float slamMult = 4f;

    private DG.Tweening.Sequence _launcherSequence;

    private LevelController lc;

    public LevelController LC { get => lc; set => lc = value; }

    // Start is called before the first frame update
    void Start()
    {
        // Example: a sprite 2 units wide gives ex = 1, so with the screen's left edge at world x
        // -5, leftEdge is -4.
        var ex = GetComponent<SpriteRenderer>().bounds.size.x / 2;
        leftEdge = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, transform.position.z)).x + ex;
        rightEdge = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, transform.position.z)).x - ex;

        // A kinematic body is moved only by the velocity Shoot sets, not by gravity or collisions.
        if (type == ObstacleType.shoot)
        {
            gameObject.AddComponent<Rigidbody2D>();
            rb = gameObject.GetComponent<Rigidbody2D>();
            rb.bodyType = RigidbodyType2D.Kinematic;
        }
        else
        {
            if (rb)
            {
                Destroy(rb);
            }
        }

        // Shoot does nothing until something sets triggered to true.
        triggered = false;

        if (type == ObstacleType.launcher)
        {
            Launcher();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (lc.Active)
        {
            switch (type)
            {
                case ObstacleType.sideToSide:
                    SideToSide(speed);
                    break;
                case ObstacleType.slam:
                    Slam(speed);
                    break;
                case ObstacleType.rotate:
                    Rotate();
                    break;
                case ObstacleType.orbit:
                    Orbit();
                    break;
                case ObstacleType.shoot:
                    Shoot();
                    break;
                case ObstacleType.launcher:
                    break;
            }
        }
    }

    /// <summary>
    /// Moves spd units per second. When the next step would cross an edge, the direction flips and
    /// that frame's move is skipped instead of going past the edge.
    /// </summary>
    void SideToSide(float spd)
    {
        if (direction == Direction.left)
        {
            var newX = transform.position.x - spd * Time.deltaTime;
            if (newX < leftEdge)
            {
                direction = Direction.right;
            }
            else
            {
                transform.position = new Vector3(newX, transform.position.y, transform.position.z);
            }
        }
        else
        {
            var newX = transform.position.x + spd * Time.deltaTime;
            if (newX > rightEdge)
            {
                direction = Direction.left;
            }
            else
            {
                transform.position = new Vector3(newX, transform.position.y, transform.position.z);
            }
        }
    }

    /// <summary>
    /// Travel toward slamDirection is slamMult times faster. Example: speed 5 and slamMult 4 give
    /// 20 units per second toward the slam side and 5 on the way back.
    /// </summary>
    void Slam(float spd)
    {
        if (direction == slamDirection)
        {
            SideToSide(spd * slamMult);
        }
        else
        {
            SideToSide(spd);
        }
    }

    /// <summary>
    /// speed is in degrees per second here; left turns anticlockwise about the z axis, any other
    /// direction clockwise.
    /// </summary>
    void Rotate()
    {
        if (direction == Direction.left)
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * speed);
        }
        else
        {
            transform.Rotate(Vector3.back * Time.deltaTime * speed);
        }
    }

    void Orbit()
    {
        // centerOrbit is a local offset turned into a world point each frame, so the pivot moves
        // and turns with the obstacle.
        transform.RotateAround(transform.TransformPoint(centerOrbit), Vector3.forward, Time.deltaTime * speed);
    }

    void Shoot()
    {
        if (triggered)
        {
            rb.velocity = velocity;
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (type == ObstacleType.popcorn)
        {
            if (collision.collider.CompareTag("Ball"))
            {
                // The check runs on every physics step of contact, so roughly half those steps
                // push the ball.
                if (Random.Range(0f, 1f) > 0.5f)
                {
                    PopBall(collision.collider.attachedRigidbody);
                }
            }
        }
    }

    private void PopBall(Rigidbody2D ball)
    {
        // Mostly upward, with a small random sideways part between -5 and 5.
        var force = new Vector2( Random.Range(-5f, 5f), 1000f);
        ball.AddForce(force);
    }

    /// <summary>
    /// launcherSpeed is a duration: the body moves launcherDistance along its local right axis (or
    /// the opposite axis for left) over that time. It returns in 2 seconds, waits launcherDelay,
    /// then OnComplete builds a fresh sequence. With the defaults, one cycle takes 5 + 2 + 5 = 12
    /// seconds.
    /// </summary>
    void Launcher()
    {
        Vector3 pos;

        if (direction == Direction.left)
        {
            pos = transform.position - (transform.right * launcherDistance);
        }
        else
        {
            pos = transform.position + (transform.right * launcherDistance);
        }

        // Captured anew each cycle, so each return goes to where that cycle began.
        Vector3 start = transform.position;

        _launcherSequence = DG.Tweening.DOTween.Sequence();
        _launcherSequence.Append(GetComponent<Rigidbody2D>().DOMove(pos, launcherSpeed));
        _launcherSequence.Append(GetComponent<Rigidbody2D>().DOMove(start, 2f));
        _launcherSequence.AppendInterval(launcherDelay);
        _launcherSequence.OnComplete(Launcher);
    }
}
