/*
 * Deactivates any object tagged Object that enters this trigger.
 */
using UnityEngine;

public class OutOfBounds : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Object"))
        {
            other.gameObject.SetActive(false);
        }
    }
}
