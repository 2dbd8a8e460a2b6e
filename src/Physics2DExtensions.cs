/*
 * Gives Rigidbody2D the four 3D ForceMode options by converting each into a plain force for the 2D
 * AddForce call.
 */
using UnityEngine;

public static class Physics2DExtensions
{
    public static void AddForce(this Rigidbody2D rigidbody2D, Vector2 force, UnityEngine.ForceMode mode= ForceMode.Force)
    {
        switch (mode)
        {
            case ForceMode.Force:
                rigidbody2D.AddForce(force);
                break;
            case ForceMode.Impulse:
                // Treats the impulse as spread over one fixed step: with a fixedDeltaTime of 0.02,
                // an impulse of 1 becomes a force of 50.
                rigidbody2D.AddForce(force / Time.fixedDeltaTime);
                break;
            case ForceMode.Acceleration:
                rigidbody2D.AddForce(force * rigidbody2D.mass);
                break;
            case ForceMode.VelocityChange:
                rigidbody2D.AddForce(force * rigidbody2D.mass / Time.fixedDeltaTime);
                break;
        }
    }

    public static void AddForce(this Rigidbody2D rigidbody2D, float x, float y, UnityEngine.ForceMode mode = ForceMode.Force)
    {
        AddForce(rigidbody2D, new Vector2(x, y), mode);
    }
}
