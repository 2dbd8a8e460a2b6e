/*
 * Each physics step that a collider stays in this trigger, this pushes its attached rigidbody
 * along this object's right axis, scaled by speed.
 */
using UnityEngine;

public class ConveyorBeltController : MonoBehaviour {
    public GameObject belt;
    public Transform endpoint;
    public float speed;

    private Vector2 _direction;
    void OnTriggerStay2D(Collider2D collision) {
        _direction = transform.right;
        _direction *= speed;

        collision.attachedRigidbody.AddForce(_direction, ForceMode.Acceleration);
    }
}
