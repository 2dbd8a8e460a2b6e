/*
 * When an object tagged Player enters this trigger, it logs a level-complete event through the
 * GameManager.
 */
using UnityEngine;

public class CloudTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GameManager.manager.LogFBEvent(FBEvent.LevelComplete, "level_complete", string.Empty, "level_complete");
        }
    }
}
