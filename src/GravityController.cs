/*
 * Defines an empty component whose only member is a public constructor.
 */
using UnityEngine;

public class GravityController : MonoBehaviour
{
    
    public GravityController()
    {
    }
}
