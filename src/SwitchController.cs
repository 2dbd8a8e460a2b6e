/*
 * Lets both door hinges swing freely for doorDelay seconds whenever a collider tagged Boulder hits
 * the switch, then restores a strong motor torque that holds them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwitchController : MonoBehaviour
{
    public HingeJoint2D leftDoor;
    public HingeJoint2D rightDoor;
    public float doorDelay = 2.0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Boulder"))
        {
            ActivateDoors();
        }
    }

    /// <summary>
    /// The motor is a struct, so it is copied, edited and assigned back; torque 0 lets the doors
    /// swing loose.
    /// </summary>
    void ActivateDoors()
    {
        var mtrL = leftDoor.motor;
        mtrL.maxMotorTorque = 0;
        leftDoor.motor = mtrL;

        var mtrR = rightDoor.motor;
        mtrR.maxMotorTorque = 0;
        rightDoor.motor = mtrR;

        StartCoroutine(DeactivateDoors());
    }

    /// <summary>
    /// Each hit starts its own coroutine, so an earlier one can restore torque before a later hit's
    /// delay ends.
    /// </summary>
    IEnumerator DeactivateDoors()
    {
        yield return new WaitForSeconds(doorDelay);

        var mtrL = leftDoor.motor;
        mtrL.maxMotorTorque = 100000;
        leftDoor.motor = mtrL;

        var mtrR = rightDoor.motor;
        mtrR.maxMotorTorque = 100000;
        rightDoor.motor = mtrR;
    }
}
