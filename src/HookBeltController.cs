using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves every hook clockwise round the belt sprite's rectangle: down the right side, left along
/// the bottom, up the left side, right along the top.
/// </summary>
public class HookBeltController : MonoBehaviour
{
    public GameObject hooksPanel;
    public GameObject belt;
    public float speed;
    public Direction direction;

    List<HookController> hooks;
    Vector3 bottomRight, bottomLeft, topLeft, topRight;

    // Start is called before the first frame update
    void Start()
    {
        print("Hooks: " + hooksPanel.GetComponentsInChildren<HookController>().Length);
        // Only hooks that are children of hooksPanel when Start runs are moved; hooks added later
        // are never picked up.
        hooks = new List<HookController>(hooksPanel.GetComponentsInChildren<HookController>());
        SetupHooks();
    }

    /// <summary>
    /// Runs in LateUpdate, so hook positions are set after any Update logic that frame.
    /// </summary>
    void LateUpdate()
    {
        foreach(HookController h in hooks) {
            MoveHook(h);
        }
    }

    void SetupHooks() {
        print("[HBC] SetupHooks");
        SpriteRenderer beltSr = belt.GetComponent<SpriteRenderer>();

        // The corners come from the renderer's world bounds, so the belt must not rotate after
        // setup or the corners go stale.
        bottomLeft = beltSr.bounds.min;
        bottomLeft.z = 0;
        bottomRight = new Vector3(beltSr.bounds.max.x, beltSr.bounds.min.y, 0);
        topRight = beltSr.bounds.max;
        topRight.z = 0;
        topLeft = new Vector3(beltSr.bounds.min.x, beltSr.bounds.max.y, 0);

        foreach (HookController h in hooks) {
            // Size is the world bounds of the hook sprite, read once at setup; a hook's length
            // along the belt is Size.y and its depth off the belt is Size.x, so the bounds of a
            // hook turned to the bottom or top are swapped back below.
            h.Size = h.GetComponent<SpriteRenderer>().bounds.size;
            // The angle is taken to the nearest quarter turn, as a turned hook may read back a
            // little off it.
            float angle = Mathf.Round(h.transform.eulerAngles.z / 90f) * 90f % 360f;

            // right
            if (angle == 0) {
                print("RIGHT");
                h.Side = Side.right;
                // Pushes the hook out past the belt edge by half its depth so it rides outside the
                // rectangle.
                h.transform.position = new Vector3(topRight.x + h.Size.x/2f, h.transform.position.y, h.transform.position.z);
            }
            // bottom
            else if (angle == 270) {
                print("BOTTOM");
                h.Side = Side.bottom;
                h.Size = new Vector3(h.Size.y, h.Size.x, h.Size.z);
                h.transform.position = new Vector3(h.transform.position.x, bottomRight.y - h.Size.x/2f, h.transform.position.z);
            }
            // left
            else if (angle == 180) {
                print("LEFT");
                h.Side = Side.left;
                h.transform.position = new Vector3(bottomLeft.x - h.Size.x/2f, h.transform.position.y, h.transform.position.z);
            }
            // top
            else if (angle == 90) {
                print("TOP");
                h.Side = Side.top;
                h.Size = new Vector3(h.Size.y, h.Size.x, h.Size.z);
                h.transform.position = new Vector3(h.transform.position.x, topLeft.y + h.Size.x/2f, h.transform.position.z);
            }

        }
    }

    void MoveHook(HookController hook) {

        // Each branch advances speed * deltaTime, then snaps the hook to the corner once it passes
        // it, so overshoot that frame is dropped rather than carried round the corner.
        if (hook.Side == Side.right) {
            // moving down right side
            hook.transform.position -= new Vector3(0, speed * Time.deltaTime, 0);

            // destination
            if (hook.transform.position.y <= bottomRight.y + hook.Size.y/2f) {
                hook.Side = Side.bottom;
                // Each corner turns the hook a further -90 degrees, matching the 0 / 270 / 180 /
                // 90 angles read in SetupHooks.
                hook.transform.Rotate(new Vector3(0, 0, -90));
                hook.transform.position = bottomRight - new Vector3(hook.Size.y/2f, hook.Size.x/2f, 0);
            }
        }
        else if (hook.Side == Side.left) {
            // moving up left side
            hook.transform.position += new Vector3(0, speed * Time.deltaTime, 0);

            // destination
            if (hook.transform.position.y >= topLeft.y - hook.Size.y/2f) {
                hook.Side = Side.top;
                hook.transform.Rotate(new Vector3(0, 0, -90));
                hook.transform.position = topLeft + new Vector3(hook.Size.y/2f, hook.Size.x/2f, 0);
            }
        }
        else if (hook.Side == Side.bottom) {
            // moving left bottom
            hook.transform.position -= new Vector3(speed * Time.deltaTime, 0, 0);

            // destination
            if (hook.transform.position.x <= bottomLeft.x + hook.Size.y/2f) {
                hook.Side = Side.left;
                hook.transform.Rotate(new Vector3(0, 0, -90));
                hook.transform.position = bottomLeft + new Vector3(-hook.Size.x/2f, hook.Size.y/2f, 0);
            }
        }
        else if (hook.Side == Side.top) {
            // moving right top
            hook.transform.position += new Vector3(speed * Time.deltaTime, 0, 0);

            // destination
            if (hook.transform.position.x >= topRight.x - hook.Size.y/2f) {
                hook.Side = Side.right;
                // Sets identity instead of rotating again, so accumulated rotation error is
                // cleared once per lap.
                hook.transform.rotation = Quaternion.identity;
                hook.transform.position = topRight - new Vector3(-hook.Size.x/2f, hook.Size.y/2f, 0);
            }
        }


    }
}
