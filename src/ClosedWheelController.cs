/*
 * Drives a hinge-jointed wheel whose child "Triangle" objects are removed one by one as it is
 * upgraded. Awake collects the matching children in hierarchy order. Each Upgrade raises the rank
 * and multiplies the motor speed by 1.08. Every even rank disables one triangle in a fixed index
 * order, which needs at least nine matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClosedWheelController : MonoBehaviour {
    List<Transform> _triangles;
    int _rank;


    void Awake() {
        _rank = 1;
        _triangles = new List<Transform>();
        // GetComponentsInChildren also yields this object and deeper descendants, so the name
        // filter decides what is collected, and the order the indices in Upgrade refer to.
        foreach(Transform t in GetComponentsInChildren<Transform>()) {
            if(t.name.Contains("Triangle")) {
                _triangles.Add(t);
            }
            
        }

        print("TRIANGLES: " + _triangles.Count);
        
    }



    public void Upgrade() {
        print("HERE");
        _rank++;
        float scale = 1.08f;
        HingeJoint2D hinge = GetComponent<HingeJoint2D>();
        // JointMotor2D is a struct, so the copy must be changed and assigned back to the hinge, or
        // the new speed is lost.
        JointMotor2D motor = hinge.motor;
        // Compounds per call: after three upgrades the speed is 1.08^3, about 1.26 times the
        // original.
        motor.motorSpeed *= scale;
        hinge.motor = motor;
        // Odd ranks only speed the wheel up. Rank 2 gives case 1 and disables index 4, and rank 4
        // disables index 1.
        if(_rank % 2 == 0) { 
            switch(_rank/2) {
            case 1:
                _triangles[4].gameObject.SetActive(false);
                break;

            case 2:
                _triangles[1].gameObject.SetActive(false);
                break;

            case 3:
                _triangles[6].gameObject.SetActive(false);
                break;

            case 4:
                _triangles[2].gameObject.SetActive(false);
                break;

            case 5:
                _triangles[7].gameObject.SetActive(false);
                break;

            case 6:
                _triangles[0].gameObject.SetActive(false);
                break;

            case 7:
                _triangles[5].gameObject.SetActive(false);
                break;

            case 8:
                _triangles[8].gameObject.SetActive(false);
                break;

            case 9:
                _triangles[3].gameObject.SetActive(false);
                break;

            // Ranks above 18 only change speed.
            default:
                break;
            }


        }

    }


}
