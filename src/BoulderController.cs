/*
 * Runs a boulder's fall-and-respawn cycle on 2D physics. Start records the starting local position
 * and makes the body dynamic. Touching a collider tagged "Switch" fades the sprite out while the
 * body is held static. Two chained coroutines, each waiting the respawn time, first move it back
 * and fade it in, then make it dynamic again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BoulderController : MonoBehaviour {
    private Vector3 _startingLocation;
    private SpriteRenderer _spriteRenderer;
    private float _respawnTime;
    private float _gravityScale;
    private bool _waiting;

    public float RespawnTime {
        get {
            return _respawnTime;
        }
        set {
            _respawnTime = value;
        }
    }

    public float GravityScale {
        get {
            return _gravityScale;
        }
        set {
            _gravityScale = value;
            // Pushes the new value to the Rigidbody2D at once, so a change takes effect while the
            // boulder is moving.
            GetComponent<Rigidbody2D>().gravityScale = _gravityScale;
        }
    }

    // Start is called before the first frame update
    void Start() {
        // Every reset returns the boulder to this position, captured once here.
        _startingLocation = transform.localPosition;
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // These defaults overwrite any values set through the properties before Start runs.
        _respawnTime = 10f;
        _gravityScale = 5f;
        GetComponent<Rigidbody2D>().gravityScale = _gravityScale;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

    }

    // Update is called once per frame
    void Update() {



    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if(collision.collider.CompareTag("Switch")) {
            ResetBoulder();
        }
    }

    private void ResetBoulder() {
        // One full cycle lasts twice the respawn time. With 10 s, the boulder is invisible and
        // static at 10 s, then moved and fading in, and it falls again at 20 s.
        _spriteRenderer.DOFade(0, _respawnTime);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        StartCoroutine(DelayedMove(_respawnTime));
    }

    IEnumerator DelayedMove(float time) {
        yield return new WaitForSeconds(time);
        transform.localPosition = _startingLocation;
        _spriteRenderer.DOFade(1, _respawnTime);
        StartCoroutine(DelayedStart(_respawnTime));
    }

    IEnumerator DelayedStart(float time) {
        yield return new WaitForSeconds(time);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

    }




}
