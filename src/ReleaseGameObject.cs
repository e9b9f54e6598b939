/*
 * Destroys every object whose collider enters this trigger.
 */
using UnityEngine;

public class ReleaseGameObject : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Destroy(collision.gameObject);
    }
}
