/*
 * Gives cached access to a single AnimationsManager component: the first call searches the scene
 * for one, logs an error if none exists, and returns whatever was found, possibly null.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimationsManager : MonoBehaviour
{
    static AnimationsManager _animationsManager;

    public static AnimationsManager Instance()
    {
        if (!_animationsManager)
        {
            _animationsManager = FindObjectOfType(typeof(AnimationsManager)) as AnimationsManager;

            if (!_animationsManager)
            {
                Debug.LogError("There needs to be one active AnimationsManager script on a GameObject in your scene.");
            }

            
        }

        return _animationsManager;
    }
}
