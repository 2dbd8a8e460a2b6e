/*
 * Setup stores a fixed center, size and duration and starts a coroutine that runs once per frame
 * until the duration runs out. Each frame it finds every 2D collider within twice the size of the
 * center, ends live balls through DestroyByUser and deals 1 damage to blockages. It then destroys
 * this GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TapController : MonoBehaviour
{
    private Vector3 _center;
    private float _size;
    private float _duration;


    public void Setup(Vector3 center, float size, float duration)
    {
        _center = center;
        _size = size;
        _duration = duration;


        StartCoroutine(DelayedDestroy());
    }

    public void BeamCircle()
    {
        float inflator = 2.0f;
        HandleHits(Physics2D.OverlapCircleAll(_center, _size * inflator));
    }

    void HandleHits(Collider2D[] hits)
    {
        if (hits.Length > 0)
        {
            foreach (var hit in hits)
            {
                if (hit.CompareTag("Ball"))
                {
                    Debug.Log("[TapController] Ball Hit -> Destroy");

                    BallController ball = hit.GetComponent<BallController>();
                    // A ball found again on a later frame is skipped once it is no longer alive.
                    if (ball.IsAlive())
                    {
                        ball.DestroyByUser();
                    }
                } else if (hit.CompareTag("Blockage"))
                {
                    Debug.Log("[TapController] Blockage Hit -> Damage");
                    BlockageController blockageController = hit.GetComponent<BlockageController>();
                    // A blockage that stays inside the circle takes 1 damage on each frame of the
                    // duration.
                    if(blockageController != null)
                        blockageController.DamageBlockage(1);
                }
            }
        }
    }

    IEnumerator DelayedDestroy()
    {
        // A duration of 0.1 s at 60 fps gives about 6 checks; a duration of zero or less gives
        // none and destroys the object at once.
        while (_duration > 0)
        {
            BeamCircle();
            yield return new WaitForEndOfFrame();
            _duration -= Time.deltaTime;
        }

        Destroy(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
