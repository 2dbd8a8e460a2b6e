/*
 * Rotates a target about this object's position by making it a child, setting this object's
 * rotation, then restoring both original parents.
 */
using UnityEngine;
 
public class RotationPivot : MonoBehaviour
{
    public Transform target;
    
    public void SetRotation(Quaternion newRotation)
    {
        // store hirarchial structure
        Transform storeParent = transform.parent;
        Transform storeObjectParent = target.transform.parent;
        
        // detach parents
        RemoveParents();
        
        // rotate RotationPivot object 
        target.transform.SetParent(transform);
        // The target, now a child, turns with this object about its origin.
        transform.rotation = newRotation;        
        
        // detach parent
        RemoveParents();
        
        // restore hirarchial structure
        transform.SetParent(storeParent);
        target.transform.SetParent(storeObjectParent);
    }
    
    private void RemoveParents()
    {
        target.transform.SetParent(null);
        transform.SetParent(null);
    }
 
}
